/*
 * Enlarges this object by 1.3 while a drag from the GestureHandler_Click object passes over its
 * collider, and restores the stored scale when the drag leaves it or the touch ends. Start stores
 * both scales and subscribes to the handler's onDrag and onTouchOut events, which then drive all
 * later changes.
 */
using UnityEngine;


public class DragEnlargeButtonScript : MonoBehaviour
{
    private Vector3 normalScale;
    private Vector3 hoverScale;
    private float enlargeFactor = 1.3f;


    private GestureHandler_Click_Script script;
    void Start()
    {
        // Saved as localScale, the scale it is later compared with and restored to.
        normalScale = transform.localScale;
        // For example, a scale of (1,1,1) becomes (1.3,1.3,1.3) on hover.
        hoverScale = normalScale * enlargeFactor;

        
        GameObject go = GameObject.Find("GestureHandler_Click");
        script = (GestureHandler_Click_Script) go.GetComponent("GestureHandler_Click_Script");
        script.onDrag += onDrag;
        script.onTouchOut += onTouchOut;
    }

    private void onDrag(Vector2 point)
    {
        // The drag y is flipped with Screen.height - y before conversion into world space.
        Vector3 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(point.x, Screen.height - point.y, 0));
        Bounds bounds = collider.bounds;
        
        // The object's own z replaces the point's z, so only x and y decide whether the point is
        // inside the bounds.
        if (bounds.Contains(new Vector3(worldPoint.x, worldPoint.y, transform.position.z)))
        {
            onHover();
        }
        else if(transform.localScale != normalScale)
        {
            transform.localScale = normalScale;
        }
    }

    private void onHover()
    {
        // Assigning only when the value differs avoids rewriting the transform on every drag
        // event.
        if (transform.localScale != hoverScale)
            transform.localScale = hoverScale;
    }

    private void onTouchOut(Vector2 point)
    {
        if (transform.localScale != normalScale)
            transform.localScale = normalScale;
    }
}
