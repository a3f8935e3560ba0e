using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Builds the customer's order from the ingredient and topping pools set in the inspector.
/// </summary>
public class BrewingManager : MonoBehaviour
{
    [SerializeField]
    public List<Ingredient> AvailableIngredients;
    
    [SerializeField]
    public List<Topping> AvailableToppings;

    [SerializeField]
    public Customer customer;

    [SerializeField]
    public GameObject bubble;

    public void Start()
    {
        // The bubble reads three ingredients from the customer's recipe, which it generates in its
        // Awake, before any Start.
        customer.AskForRecipe(bubble, bubble.transform.parent);
    }

    /// <summary>
    /// Always asks for three ingredients; if the pool holds fewer, the recipe is shorter and the
    /// bubble's third slot fails.
    /// </summary>
    public Recipe GenerateRecipe()
    {
        // Randomly choose the number of toppings (0-2)
        int numberOfToppings = Random.Range(0, 3);

        // Select 3 ingredients randomly
        List<Ingredient> selectedIngredients = GetRandomItemsFromList(AvailableIngredients, 3);

        // Select the number of toppings randomly
        List<Topping> selectedToppings = GetRandomItemsFromList(AvailableToppings, numberOfToppings);

        // Create a new Recipe with selected ingredients and toppings
        Recipe newRecipe = new Recipe(selectedIngredients, selectedToppings);

        return newRecipe;
    }

    // Function to repeatedly select unique random items from a list
    private static List<T> GetRandomItemsFromList<T>(IEnumerable<T> list, int number)
    {
        var originalList = new List<T>(list);
        var selectedItems = new List<T>();

        while (selectedItems.Count < number && originalList.Count > 0)
        {
            // Each picked index is removed afterward, so no slot is drawn twice and the loop ends
            // within list length passes.
            int randomIndex = Random.Range(0, originalList.Count);
            // Guards against equal entries appearing twice in the source list.
            if (!selectedItems.Contains(originalList[randomIndex]))
            {
                selectedItems.Add(originalList[randomIndex]);
            }
            originalList.RemoveAt(randomIndex);
        }

        return selectedItems;
    }
}
