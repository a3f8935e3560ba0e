/*
 * Draws the bowl's contents each frame: of three sprites, only the one matching the recipe's
 * ingredient count is shown, and all are tinted with the average ingredient colour. Dropped food
 * fills the recipe, and a null recipe hides every sprite.
 */
using System;
using UnityEngine;

public class Container : MonoBehaviour
{
    public Recipe Recipe;
    public bool isOpen = false;

    // Internal
    public Color currentColor;
    
    public SpriteRenderer sprite1;
    public SpriteRenderer sprite2;
    public SpriteRenderer sprite3;
    
    private void Update()
    {
        sprite1.enabled = Recipe?.Ingredients.Count == 1;
        sprite2.enabled = Recipe?.Ingredients.Count == 2;
        sprite3.enabled = Recipe?.Ingredients.Count == 3;

        if (Recipe == null) return;
        float red = 0;
        float green = 0;
        float blue = 0;
        foreach (var ingredient in Recipe.Ingredients)
        {
            red += ingredient.color.r;
            green += ingredient.color.g;
            blue += ingredient.color.b;
        }

        // Each channel is averaged, so red (1,0,0) and yellow (1,1,0) blend to (1,0.5,0), and
        // alpha stays at one.
        currentColor = new Color(red/Recipe.Ingredients.Count, green/Recipe.Ingredients.Count, blue/Recipe.Ingredients.Count);
        sprite1.color = currentColor;
        sprite2.color = currentColor;
        sprite3.color = currentColor;
    }
}
