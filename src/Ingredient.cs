/*
 * Asset describing one ingredient: its kind, the sprite shown in bubbles and the colour averaged
 * into bowl tints.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Ingredient ScriptableObject", fileName = "Ingredient")]
public class Ingredient : ScriptableObject
{
    public enum Type
    {
        POTATO,
        TURNIP,
        CARROT,
        ONION,
        CHILLI,
        GINGER,
        SWEET_POTATO
    }
    
    public Type type;
    public Sprite sprite;
    public Color color;
}
