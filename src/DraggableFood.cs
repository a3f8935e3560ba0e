/*
 * Food pieces grow by half while held. When dropped on an open bowl, a piece adds its Ingredient
 * to the bowl's recipe, creating the recipe on first use, and then fades out. Dropping a piece on
 * a closed bowl sends it back to where it started.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

public class DraggableFood : MonoBehaviour
{
    public void OnPickUp(Dropzone.ItemInteraction interaction)
    {
        
    }

    public void OnSelect()
    {
        // Multiplying here and dividing on release by the same factor restores the original size.
        transform.localScale *= 1.5f;
    }

    public void OnRelease()
    {
        transform.localScale /= 1.5f;
    }

    public void OnDrop(Dropzone.ItemInteraction interaction)
    {
        var container = interaction.Dropzone.GetComponent<Container>();
        var food = GetComponent<IngredientData>();
        if (container && container.isOpen && food && food.Ingredient)
        {
            if (container.Recipe == null)
            {
                container.Recipe = new Recipe(new System.Collections.Generic.List<Ingredient>(), new System.Collections.Generic.List<Topping>());
            }
            container.Recipe.Ingredients.Add(food.Ingredient);
            StartCoroutine(FadeOut(0.5f));
        }

        if (container && !container.isOpen)
        {
            interaction.Draggable.MoveToPosition(interaction.Draggable.StartingPosition);
        }
    }
    
    public void OnFinishMove(Dropzone.ItemInteraction interaction)
    {
        
    }

    IEnumerator FadeOut(float duration)
    {
        var rend = GetComponent<SpriteRenderer>();
        // Only the alpha is lerped to zero over the given duration; the object is not disabled or
        // destroyed here.
        Color initialColor = rend.material.color;
        Color targetColor = new Color(initialColor.r, initialColor.g, initialColor.b, 0f);

        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            rend.material.color = Color.Lerp(initialColor, targetColor, elapsedTime / duration);
            yield return null;
        }
    }
}
