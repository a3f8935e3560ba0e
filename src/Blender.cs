using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a list of ingredients, but no code here reads or assigns it.
/// </summary>
public class Blender : MonoBehaviour
{
    List<Ingredient> ingredients;
}
