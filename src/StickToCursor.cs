using UnityEngine;

/// <summary>
/// Moves this object to the cursor each frame.
/// </summary>
public class StickToCursor : MonoBehaviour
{
    private InputActions _input;
    
    // Start is called before the first frame update
    void Start()
    {
        _input = FindObjectOfType<InputActions>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pointer = new Vector3(_input.cursorPosition.x, _input.cursorPosition.y, 0);
        Vector3 worldPoint = Camera.main.ScreenToWorldPoint(pointer);
        worldPoint.z = -5; // This keeps the particles in front of the camera
        transform.position = worldPoint;
    }
}
