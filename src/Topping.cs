/*
 * Asset describing one topping kind with a sprite and a colour, picked at random into recipes.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Topping ScriptableObject", fileName = "Topping")]
public class Topping : ScriptableObject
{
    public enum Type
    {
        CHILLI_FLAKES,
        CHEESE,
        CROUTONS,
        SEEDS,
        HOT_SAUCE
    }
    public Type type;
    public Sprite sprite;
    public Color color;
}
