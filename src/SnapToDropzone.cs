/*
 * On pickup, aims the item back at its start. On drop, sends it gliding to the zone's centre and
 * remembers the zone, so that Draggable calls OnFinishMove once it arrives, which logs the
 * placement.
 */
using UnityEngine;

public class SnapToDropzone : MonoBehaviour
{
    public void OnPickUp(Dropzone.ItemInteraction interaction)
    {
        // Ensures the item returns to the original zone
        interaction.Draggable.SnapPosition = interaction.Draggable.StartingPosition;
    }
    
    public void OnDrop(Dropzone.ItemInteraction interaction)
    {
        if (!interaction.Dropzone) return;
        interaction.Draggable.MoveToPosition(interaction.Dropzone.transform.position);
        interaction.Draggable.dropzone = interaction.Dropzone;
    }
    
    public void OnFinishMove(Dropzone.ItemInteraction interaction)
    {
        Debug.Log("Added " + interaction.Draggable.name + " to " + interaction.Dropzone.name);
    }
}
