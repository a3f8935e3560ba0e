using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Drags an object with the cursor, then eases it toward SnapPosition when released or told to
/// move.
/// </summary>
public class Draggable : MonoBehaviour
{
    [HideInInspector]
    public Dropzone dropzone;
    public bool resetWhenDropped = false;
    private bool _moveOnce = false;

    private InputActions _input;
    [HideInInspector] 
    public Vector3 StartingPosition;
    [HideInInspector]
    public Vector3 SnapPosition;

    // We need this as 1 frame gets skipped on release
    // Basically if the player releases then we end it instantly instead of slow moving the item back
    // meaning that it could move back to an incorrect place (1 frame behind)
    private bool pendingRelease = false;
    
    // Start is called before the first frame update
    void Start()
    {
        StartingPosition = transform.position;
        SnapPosition = StartingPosition;
        _input = FindObjectOfType<InputActions>();
    }

    /// <summary>
    /// Starts a one-shot move that ends with an OnFinishMove message on arrival.
    /// </summary>
    public void MoveToPosition(Vector3 position)
    {
        _moveOnce = true;
        SnapPosition = position;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pointer = new Vector3(_input.cursorPosition.x, _input.cursorPosition.y, 0);
        // Only one object can be grabbed; the first hit under the cursor on the press frame takes
        // it.
        if (_input.wasCursorPressed && Cursor.HeldObject == null)
        {
            RaycastHit2D hit = Physics2D.GetRayIntersection(Camera.main.ScreenPointToRay(pointer));
            if (hit.collider && hit.collider.gameObject == gameObject) 
            {
                _moveOnce = false;
                Cursor.HeldObject = gameObject;
                // SendMessage requires a receiver on this object, otherwise Unity logs an error.
                SendMessage("OnSelect");
            }
        }

        if (_input.isCursorDown)
        {
            if (Cursor.HeldObject == gameObject)
            {
                pendingRelease = true;
                Vector3 worldPoint = Camera.main.ScreenToWorldPoint(pointer);
                transform.position = new Vector3(worldPoint.x, worldPoint.y, transform.position.z);
            }
        }
        else if (pendingRelease)
        {
            pendingRelease = false;
            Cursor.HeldObject = null;
            SendMessage("OnRelease");
        }

        // While held, the cursor sets the position, so no easing.
        if (Cursor.HeldObject == gameObject) return;
        
        if (!resetWhenDropped && !_moveOnce) return;

        // Exact equality relies on Lerp reaching the point; with a factor of 5 per second it
        // converges but may take a while in float steps.
        if (transform.position == SnapPosition && _moveOnce && dropzone != null)
        {
            _moveOnce = false;
            SendMessage("OnFinishMove", new Dropzone.ItemInteraction(dropzone, this));

            dropzone = null;
        }

        // Frame-rate scaled ease: each frame covers about 5*dt of the remaining distance.
        transform.position = Vector3.Lerp(transform.position, SnapPosition, 5 * Time.deltaTime);
    }
}
