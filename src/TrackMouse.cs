using UnityEngine;

public class TrackMouse : MonoBehaviour
{
    public GameObject bulletHole;

    private int hitLayeMask;
    // Start is called before the first frame update
    void Start()
    {
        Cursor.visible = false;
        hitLayeMask = LayerMask.GetMask("Target", "Decoy", "Background");
    }

    // Update is called once per frame
    void Update()
    {
        Cursor.visible = false;
        // A z of 1 puts the point one unit in front of the camera for ScreenToWorldPoint.
        Vector3 mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1);
        mousePosition = Camera.main.ScreenToWorldPoint(mousePosition);
        transform.position = mousePosition;

        if(Input.GetButtonDown("Fire1"))
        {
            Collider2D col;
            col = Physics2D.OverlapPoint(mousePosition, hitLayeMask);
            if(col != null)
            {
                GameObject bullet = Instantiate(bulletHole, transform.position, transform.rotation);
                // Parenting keeps the hole on a moving target.
                bullet.transform.parent = col.transform;

                // retrive the target ring order and increment for the bullet
                int order = col.transform.GetComponent<SpriteRenderer>().sortingOrder;
                // One above the hit sprite's order so the hole draws over it; both objects need a
                // SpriteRenderer.
                bullet.transform.GetComponent<SpriteRenderer>().sortingOrder = order + 1;

                // Holes last 5 seconds.
                Destroy(bullet, 5);
            }
        }
    }
}
