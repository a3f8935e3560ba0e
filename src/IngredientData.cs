/*
 * Tags a scene object with the Ingredient asset that dropping it adds.
 */
using UnityEngine;

public class IngredientData : MonoBehaviour
{
    public Ingredient Ingredient;
}
