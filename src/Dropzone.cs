/*
 * Each zone watches the shared held object. On the frame something is grabbed, the zone sends
 * OnPickUp to that item; on the frame it is let go, the zone raycasts the Dropzone layer at the
 * pointer and sends OnDrop only if it is the zone hit. Every enabled zone sends OnPickUp, so an
 * item gets one per zone.
 */
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(Collider2D))]
public class Dropzone : MonoBehaviour
{
    private bool heldItem = false;
    private InputActions _input;
    
    // Start is called before the first frame update
    void Start()
    {
        _input = FindObjectOfType<InputActions>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Cursor.HeldObject != null)
        {
            if (heldItem) return;
            
            PickUp();
            heldItem = true;

            return;
        }

        if (!heldItem) return;
        
        Drop();
        heldItem = false;
    }

    private void PickUp()
    {
        var item = Cursor.HeldObject.GetComponent<Draggable>();
        item.SendMessage("OnPickUp", new ItemInteraction(this, item));
    }
    
    private void Drop()
    {
        Vector3 pointer = new Vector3(_input.cursorPosition.x, _input.cursorPosition.y, 0);

        RaycastHit2D hit = Physics2D.GetRayIntersection(Camera.main.ScreenPointToRay(pointer), 10, LayerMask.GetMask("Dropzone"));
        if (!(hit.collider && hit.collider.gameObject == gameObject)) return;
        // The held object is already null on release, so the last held object is used instead.
        var item = Cursor.LastHeldObject.GetComponent<Draggable>();
        item.SendMessage("OnDrop", new ItemInteraction(this, item));
    }
    
    public class ItemInteraction
    {
        public Dropzone Dropzone;
        public Draggable Draggable;

        public ItemInteraction(Dropzone dropzone, Draggable draggable)
        {
            Dropzone = dropzone;
            Draggable = draggable;
        }
    }
}
