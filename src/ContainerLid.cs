/*
 * Runs the lid and the blend. Lifting the lid off opens the bowl to food and shows the lid's
 * dropzone. Dropping the lid back closes the bowl, waits one second and plays the parent's
 * Blending animation for three seconds. It then turns off the bowl's collider and makes the parent
 * draggable, so the bowl can be carried to a customer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

public class ContainerLid : MonoBehaviour
{
    public GameObject ContainerParent;
    public Container Container;
    public Dropzone ContainerLidDropzone;
    
    private Vector3 startPosition;
    private Draggable theLid;

    // Start is called before the first frame update
    void Start()
    {
        startPosition = transform.position;
        // Until the lid is lifted, the bowl has no active collider or Dropzone, so food cannot be
        // dropped into it.
        Container.GetComponent<BoxCollider2D>().enabled = false;
        Container.GetComponent<Dropzone>().enabled = false;

        ContainerLidDropzone.gameObject.SetActive(false);
    }

    public void OnPickUp(Dropzone.ItemInteraction interaction)
    {
    }

    public void OnSelect()
    {
    }

    public void OnDrop(Dropzone.ItemInteraction interaction)
    {
        theLid = interaction.Draggable;
        // Keeps Draggable easing the lid toward its SnapPosition while the blend runs.
        theLid.resetWhenDropped = true;
        Container.isOpen = false;

        StartCoroutine(StartBlender());
    }

    public void OnRelease()
    {
        // A release at the starting spot means the lid was not moved, so the bowl stays closed.
        if (transform.position == startPosition) return;
        
        Container.isOpen = true;
        Container.GetComponent<BoxCollider2D>().enabled = true;
        Container.GetComponent<Dropzone>().enabled = true;

        ContainerLidDropzone.gameObject.SetActive(true);
    }

    public void OnFinishMove(Dropzone.ItemInteraction interaction)
    {
        interaction.Draggable.resetWhenDropped = false;
    }

    IEnumerator StartBlender()
    {
        yield return new WaitForSeconds(1f);
        
        Animator animator = ContainerParent.GetComponent<Animator>();
        animator.SetBool("Blending", true);

        yield return new WaitForSeconds(3f);
        animator.SetBool("Blending", false);

        theLid.resetWhenDropped = false;
        
        Container.GetComponent<BoxCollider2D>().enabled = false;
        ContainerParent.GetComponent<BoxCollider2D>().enabled = true;
        ContainerParent.GetComponent<Draggable>().enabled = true;
    }
}
