/*
 * Tests the kitchen through typed input, mostly by searching the text that Show prints, and tests
 * BrewingManager.GenerateRecipe directly. Play, which BlenderTests shares, points Console.Out at a
 * StringWriter while Kitchen.Run handles each line, so logs and Show lines come back as one
 * string, and it restores the console in finally even when a line throws. Each test first resets
 * the static scene with Kitchen.Load or Engine.LoadScene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene and Cursor's held object are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class KitchenTests
{
    /// <summary>
    /// Plays typed lines and returns what they print.
    /// </summary>
    public static string Play(params string[] lines)
    {
        var output = new StringWriter();
        var standard = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (var line in lines) Kitchen.Run(line);
        }
        finally
        {
            Console.SetOut(standard);
        }
        return output.ToString();
    }

    [Fact]
    public void OrderShowsTheNameThreeDifferentIngredientsAndTheirAverageColour()
    {
        Kitchen.Load();
        var bubble = Engine.Objects().Single(o => o.name == "Bubble(Clone)").transform;
        var pool = UnityEngine.Object.FindObjectOfType<BrewingManager>().AvailableIngredients;
        var ordered = Enumerable.Range(1, 3)
            .Select(i => pool.Single(p => p.sprite == bubble.Find("Ingredient #" + i).GetComponent<Image>().sprite)).ToList();

        Assert.Equal(3, ordered.Distinct().Count());
        var bowl = bubble.Find("Bowl").GetComponent<SpriteRenderer>().color;
        // The bubble's bowl shows the average of the three colours, compared to 5 decimal places.
        Assert.Equal(ordered.Average(i => i.color.r), bowl.r, 5);
        Assert.Equal(ordered.Average(i => i.color.g), bowl.g, 5);
        Assert.Equal(ordered.Average(i => i.color.b), bowl.b, 5);
        // Name prints indented two levels, with the customer's name as its text.
        Assert.Contains("    Name (6.00, 3.00, 0.00) text \"Ada\"", Play("show"));

        // The engine may start the manager before the customer.
        var kitchen = UnityEngine.Object.FindObjectOfType<BrewingManager>();
        var manager = new GameObject("Brewing Manager").AddComponent<BrewingManager>();
        manager.AvailableIngredients = pool;
        manager.AvailableToppings = kitchen.AvailableToppings;
        manager.bubble = kitchen.bubble;
        manager.customer = new GameObject("Customer").AddComponent<Customer>();
        // This manager and its customer come after the kitchen's objects in scene order, manager
        // first, so this frame starts the manager before its customer; a second bubble copy shows
        // the order still appears.
        Engine.RunFrame(0);
        Assert.Equal(2, Engine.Objects().Count(o => o.name == "Bubble(Clone)"));
    }

    [Fact]
    public void HandClosesWhilePressedAndFollowsThePointer()
    {
        Kitchen.Load();
        var held = Play("point 2 1", "press", "show");

        // The cursor follows the pointer at z -5 and shows only the closed hand while pressed.
        Assert.Contains("Cursor (2.00, 1.00, -5.00)\n  Hand Closed", held);
        Assert.DoesNotContain("Hand Open", held);
        Assert.Contains("Cursor (2.00, 1.00, -5.00)\n  Hand Open", Play("release", "show"));
    }

    [Fact]
    public void CarriedLidStaysWhereDroppedAndHeldFoodGrowsThenEasesHome()
    {
        Kitchen.Load();

        // A lid dropped away from its zone stays where it was dropped, its z of -1 included.
        Assert.Contains("  Lid (3.00, 3.00, -1.00)", Play("point 0 1.5", "press", "point 3 3", "release", "wait 1", "show"));
        // Held food follows the pointer at 1.5 times its size.
        Assert.Contains("POTATO (-2.00, 0.00, 0.00) sprite POTATO colour (1.00, 1.00, 1.00, 1.00) scale (1.50, 1.50, 1.50)",
            Play("point -6 -3", "press", "point -2 0", "show"));
        // Four seconds after release the food is home, and since the line ends right after the
        // colour, it is back at scale one.
        Assert.Contains("POTATO (-6.00, -3.00, 0.00) sprite POTATO colour (1.00, 1.00, 1.00, 1.00)\n", Play("release", "wait 4", "show"));
    }

    [Fact]
    public void RecipePicksNeverRepeatAndAreFewerWhenThePoolIsShort()
    {
        Engine.LoadScene();
        var manager = new GameObject("Brewing Manager").AddComponent<BrewingManager>();
        var ingredients = Enumerable.Range(0, 5).Select(_ => ScriptableObject.CreateInstance<Ingredient>()).ToList();
        var toppings = Enumerable.Range(0, 5).Select(_ => ScriptableObject.CreateInstance<Topping>()).ToList();
        // The same asset twice in a pool is still picked once.
        manager.AvailableIngredients = ingredients.Append(ingredients[0]).Append(ingredients[0]).ToList();
        manager.AvailableToppings = toppings.Append(toppings[1]).ToList();

        var recipes = Enumerable.Range(0, 50).Select(_ => manager.GenerateRecipe()).ToList();
        Assert.All(recipes, r => Assert.Equal(3, r.Ingredients.Distinct().Count()));
        Assert.All(recipes, r => Assert.Equal(r.Toppings.Count, r.Toppings.Distinct().Count()));
        // Across 50 draws, the topping count takes each of 0, 1 and 2.
        Assert.Equal(new[] { 0, 1, 2 }, recipes.Select(r => r.Toppings.Count).Distinct().OrderBy(n => n));

        manager.AvailableIngredients = ingredients.Take(2).ToList();
        manager.AvailableToppings = toppings.Take(1).ToList();
        // With only two ingredients and one topping, each recipe has both ingredients and at most
        // that topping.
        var shortRecipes = Enumerable.Range(0, 20).Select(_ => manager.GenerateRecipe()).ToList();
        Assert.All(shortRecipes, r => Assert.Equal(2, r.Ingredients.Distinct().Count()));
        Assert.All(shortRecipes, r => Assert.InRange(r.Toppings.Count, 0, 1));
    }
}
