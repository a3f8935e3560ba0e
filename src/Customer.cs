/*
 * Gives each customer a random recipe on Awake, shows it in a bubble and rates what is served. The
 * bubble reads three ingredients, so it needs a recipe with at least three. Rating compares the
 * ingredient and topping multisets, then grades by how many distinct wanted items are missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Customer : MonoBehaviour
{
    private Recipe _recipe;
    
    public string customerName;

    public void Awake()
    {
        _recipe = FindObjectOfType<BrewingManager>().GenerateRecipe();
    }

    // Function to display a bubble with a recipe name as text and the ingredients/toppings as sprites
    public void AskForRecipe(GameObject bubble, Transform parent)
    {
        var instance = Instantiate(bubble, parent);
        instance.transform.Find("Name").GetComponent<TMPro.TMP_Text>().text = customerName;
        instance.transform.Find("Ingredient #1").GetComponent<UnityEngine.UI.Image>().sprite = _recipe.Ingredients[0].sprite;
        instance.transform.Find("Ingredient #2").GetComponent<UnityEngine.UI.Image>().sprite = _recipe.Ingredients[1].sprite;
        instance.transform.Find("Ingredient #3").GetComponent<UnityEngine.UI.Image>().sprite = _recipe.Ingredients[2].sprite;

        float red = 0;
        float green = 0;
        float blue = 0;
        foreach (Ingredient ingredient in _recipe.Ingredients)
        {
            red += ingredient.color.r;
            green += ingredient.color.g;
            blue += ingredient.color.b;
        }

        // Tinted with the mean ingredient colour, the same way Container tints the bowl.
        instance.transform.Find("Bowl").GetComponent<UnityEngine.SpriteRenderer>().color = new Color(red/_recipe.Ingredients.Count, green/_recipe.Ingredients.Count, blue/_recipe.Ingredients.Count);
        instance.SetActive(true);
    }

    public Rating EvaluateRecipe(Recipe ours)
    {
        // Check if all ingredients and toppings are exactly the same
        if (CheckEquality(_recipe.Ingredients, ours.Ingredients))
        {
            // With ingredients matching, AWESOME needs at least one wanted topping to be present.
            // Wanted {cheese, seeds} with {cheese} served leaves one missing, and 1 <= 1. With no
            // wanted toppings the bound is -1, so any unequal toppings give GREAT.
            if (CheckEquality(_recipe.Toppings, ours.Toppings))
            {
                return Rating.PERFECT;
            } else if (_recipe.Toppings.Except(ours.Toppings).Count() <= _recipe.Toppings.Count - 1)
            {
                return Rating.AWESOME;
            } else
            {
                return Rating.GREAT;
            }
        }
        
        // Extra or repeated served ingredients are not counted here: one missing wanted ingredient
        // gives GOOD, two give OKAY and more give FAIL.
        if (_recipe.Ingredients.Except(ours.Ingredients).Count() <= 1)
        {
            return Rating.GOOD;
        } else if (_recipe.Ingredients.Except(ours.Ingredients).Count() <= 2)
        {
            return Rating.OKAY;
        }

        return Rating.FAIL;
    }
    
    // Function to check equality of two lists
    static bool CheckEquality<T>(IEnumerable<T> first, IEnumerable<T> second)
    {
        // Counts up for the first list and down for the second, so the lists are equal only when
        // they hold the same items equally often, in any order. For example, [a,a,b] against
        // [a,b,b] leaves a at 1.
        var dictionary = new Dictionary<T, int>();
        void UpdateCounts(IEnumerable<T> items, int change)
        {
            foreach (var item in items)
            {
                dictionary.TryGetValue(item, out var count);
                dictionary[item] = count + change;
            }
        }

        UpdateCounts(first, 1);
        UpdateCounts(second, -1);

        return dictionary.Values.All(value => value == 0);
    }
    

    public enum Rating
    {
        PERFECT,
        AWESOME,
        GREAT,
        GOOD,
        OKAY,
        FAIL
    }
}
