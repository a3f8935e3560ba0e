/*
 * Plays whole blending rounds through KitchenTests.Play and checks the bowl's contents and colour,
 * the blend's timing and the customer's rating. Lift, CloseLid, Serve and Feed are input scripts
 * whose coordinates match the layout Kitchen.Load builds: the lid at (0, 1.5), the bowl at (0, 0),
 * the customer at (6, 0) and the foods along y -3. The last test skips the frame loop and calls
 * Customer.EvaluateRecipe directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Ingredient.Type;
using static KitchenTests;
using Random = UnityEngine.Random;

public class BlenderTests
{
    /// <summary>
    /// Drops the lid at (3, 3), clear of its dropzone, then waits 0.1 s so the scripts react.
    /// </summary>
    private static readonly string[] Lift = { "point 0 1.5", "press", "point 3 3", "release", "wait 0.1" };
    private static readonly string[] CloseLid = { "point 3 3", "press", "point 0 1.5", "release" };
    /// <summary>
    /// Drags the blender onto the customer's zone; this works only once a blend has made the
    /// blender draggable.
    /// </summary>
    private static readonly string[] Serve = { "point 0 0", "press", "point 6 0", "release", "wait 0.1" };

    /// <summary>
    /// Drags each food from its place on the counter into the bowl.
    /// </summary>
    private static string[] Feed(IEnumerable<Ingredient.Type> foods)
    {
        // POTATO, value 0, gives "point -6 -3"; every food is dropped at (0, 0) with 0.1 s to
        // settle.
        return foods.SelectMany(f => new[] { $"point {-6 + 2 * (int)f} -3", "press", "point 0 0", "release", "wait 0.1" }).ToArray();
    }

    [Fact]
    public void LiftingTheLidAwayOpensTheBowlButAReleaseInPlaceDoesNot()
    {
        Kitchen.Load();
        var bowl = UnityEngine.Object.FindObjectOfType<Container>();
        // Pressing and releasing the lid in place must leave it shut, so the potato fed next is
        // refused.
        Play("point 0 1.5", "press", "release", "wait 0.1");
        Play(Feed(new[] { POTATO }));

        Assert.False(bowl.isOpen);
        Assert.Null(bowl.Recipe);
        Play(Lift);
        Assert.True(bowl.isOpen);
    }

    [Fact]
    public void FoodInTheOpenBowlIsAddedShownInTheAverageColourAndFades()
    {
        Kitchen.Load();
        Play(Lift);
        var shown = Play(Feed(new[] { POTATO, CHILLI }).Append("wait 1").Append("show").ToArray());

        Assert.Equal(new[] { POTATO, CHILLI }, UnityEngine.Object.FindObjectOfType<Container>().Recipe.Ingredients.Select(i => i.type));
        // Fill 2 is tinted the average of the POTATO and CHILLI colours, (0.8, 0.7, 0.4) and (0.9,
        // 0.1, 0.1), giving (0.85, 0.40, 0.25).
        Assert.Contains("    Fill 2 (0.00, 0.00, 0.00) sprite Fill 2 colour (0.85, 0.40, 0.25, 1.00)", shown);
        Assert.Contains("sprite POTATO colour (1.00, 1.00, 1.00, 0.00)", shown);
        Assert.Contains("sprite CHILLI colour (1.00, 1.00, 1.00, 0.00)", shown);
    }

    [Fact]
    public void LidPutBackClosesTheBowlBlendsFromOneToFourSecondsThenTheBlenderDrags()
    {
        Kitchen.Load();
        var bowl = UnityEngine.Object.FindObjectOfType<Container>();
        Play(Lift.Concat(Feed(new[] { POTATO })).ToArray());
        var log = Play(CloseLid.Append("wait 0.5").Append("show").ToArray());

        Assert.False(bowl.isOpen);
        // Half a second after closing nothing blends yet; a second later it does, a carrot fed
        // meanwhile is refused, and three seconds on it has stopped.
        Assert.DoesNotContain("Blending=true", log);
        Assert.Contains("Blender (0.00, 0.00, 0.00) Blending=true", Play("wait 1", "show"));
        log += Play(Feed(new[] { CARROT }));
        Assert.Single(bowl.Recipe.Ingredients);
        log += Play("wait 3", "show");
        Assert.DoesNotContain("Blending=true", log);
        Assert.Contains("Added Lid to Lid Dropzone", log);
        Assert.Contains("Blender (2.00, -1.00, 0.00)", Play("point 0 0", "press", "point 2 -1", "show"));
    }

    [Fact]
    public void ServedBlenderIsRatedAgainstTheOrderAndAnEmptyBowlFails()
    {
        // Seed 3 orders no toppings.
        Random.InitState(3);
        Kitchen.Load();
        var bubble = Engine.Objects().Single(o => o.name == "Bubble(Clone)").transform;
        var order = Enumerable.Range(1, 3)
            .Select(i => Enum.Parse<Ingredient.Type>(bubble.Find("Ingredient #" + i).GetComponent<Image>().sprite.name));
        Play(Lift.Concat(Feed(order)).Concat(CloseLid).Append("wait 5").ToArray());
        Assert.Contains("Ada rated it PERFECT", Play(Serve));

        Kitchen.Load();
        // Served after the same wait, a closed empty bowl is rated FAIL.
        Play(Lift.Concat(CloseLid).Append("wait 5").ToArray());
        Assert.Contains("Ada rated it FAIL", Play(Serve));
    }

    [Fact]
    public void RatingsCompareIngredientsAsAMultisetThenToppings()
    {
        Engine.LoadScene();
        var manager = new GameObject("Brewing Manager").AddComponent<BrewingManager>();
        var i = Enumerable.Range(0, 5).Select(_ => ScriptableObject.CreateInstance<Ingredient>()).ToArray();
        var t = Enumerable.Range(0, 2).Select(_ => ScriptableObject.CreateInstance<Topping>()).ToArray();
        manager.AvailableIngredients = i.Take(3).ToList();
        manager.AvailableToppings = t.ToList();
        // Seed 0 orders two toppings: the order is i0, i1, i2 with t0 and t1.
        Random.InitState(0);
        var customer = new GameObject("Customer").AddComponent<Customer>();
        customer.Awake();
        Customer.Rating Rate(Ingredient[] ingredients, params Topping[] toppings) =>
            customer.EvaluateRecipe(new Recipe(ingredients.ToList(), toppings.ToList()));

        // All three ingredients and both toppings in any order give PERFECT, one topping missing
        // AWESOME, no toppings GREAT; an extra ingredient or one wrong one gives GOOD, two wrong
        // OKAY, and none right FAIL.
        Assert.Equal(Customer.Rating.PERFECT, Rate(new[] { i[2], i[0], i[1] }, t[1], t[0]));
        Assert.Equal(Customer.Rating.AWESOME, Rate(new[] { i[0], i[1], i[2] }, t[0]));
        Assert.Equal(Customer.Rating.GREAT, Rate(new[] { i[0], i[1], i[2] }));
        Assert.Equal(Customer.Rating.GOOD, Rate(new[] { i[0], i[1], i[2], i[2] }, t[0], t[1]));
        Assert.Equal(Customer.Rating.GOOD, Rate(new[] { i[0], i[1], i[3] }, t[0], t[1]));
        Assert.Equal(Customer.Rating.OKAY, Rate(new[] { i[0], i[3], i[4] }, t[0], t[1]));
        Assert.Equal(Customer.Rating.FAIL, Rate(new[] { i[3], i[4], i[3] }, t[0], t[1]));
    }
}
