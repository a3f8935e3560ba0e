/*
 * Tracks, in static fields, which object the pointer is dragging, and swaps the open and closed
 * hand visuals with the button state.
 */
using UnityEngine;

public class Cursor : MonoBehaviour
{
    public static GameObject HeldObject
    {
        get => heldObject;
        set
        {
            heldObject = value;
            if (value == null) return;
            // Null is not recorded here, so after a release LastHeldObject still names the dropped
            // item for Dropzone.Drop.
            lastHeldObject = value;
        }
    }

    public static GameObject LastHeldObject => lastHeldObject;

    private static GameObject heldObject;
    private static GameObject lastHeldObject;

    public GameObject handOpen;
    public GameObject handClosed;

    private InputActions _input;

    // Start is called before the first frame update
    void Start()
    {
        _input = FindObjectOfType<InputActions>();
    }

    // Update is called once per frame
    void Update()
    {
        handOpen.SetActive(!_input.isCursorDown);
        handClosed.SetActive(_input.isCursorDown);
    }
}
