using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a list of ingredients, but no code here reads or assigns it. Receives the blender's
/// Draggable messages and serves the bowl's recipe to the customer it is dropped on.
/// </summary>
public class Blender : MonoBehaviour
{
    List<Ingredient> ingredients;

    public Container Container;

    public void OnSelect()
    {
    }

    public void OnRelease()
    {
    }

    public void OnDrop(Dropzone.ItemInteraction interaction)
    {
        var customer = interaction.Dropzone.GetComponent<Customer>();
        if (!customer) return;
        // A bowl served empty has no recipe yet, and is rated as an empty one.
        var recipe = Container.Recipe ?? new Recipe(new List<Ingredient>(), new List<Topping>());
        Debug.Log(customer.customerName + " rated it " + customer.EvaluateRecipe(recipe));
    }
}
