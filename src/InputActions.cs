using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Receives Input System messages and exposes cursor state to other scripts.
/// </summary>
public class InputActions : MonoBehaviour
{
    public bool isCursorDown;
    public bool wasCursorPressed; // Just Pressed
    public Vector2 cursorPosition;

    public void OnClick(InputValue value)
    {
        isCursorDown = value.isPressed;
        // Set on press; cleared in LateUpdate so it is true for a single frame.
        wasCursorPressed = value.isPressed;
    }

    public void OnPoint(InputValue value)
    {
        cursorPosition = value.Get<Vector2>();
    }

    // This basically resets the just pressed variable each frame
    private void LateUpdate()
    {
        wasCursorPressed = false;
    }
}
