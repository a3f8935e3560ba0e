/*
 * Pairs an ingredient list with a topping list; the lists are stored as given, not copied, so
 * adding to Ingredients changes the recipe.
 */
using System.Collections.Generic;

public class Recipe
{
    private List<Ingredient> _ingredients;
    private List<Topping> _toppings;

    public List<Ingredient> Ingredients => _ingredients;

    public List<Topping> Toppings => _toppings;

    public Recipe(List<Ingredient> ingredients, List<Topping> toppings)
    {
        _ingredients = ingredients;
        _toppings = toppings;
    }
}
