using UnityEngine;

public class TentacleLooking : MonoBehaviour
{
    private static Camera cam;

    [SerializeField] private float maxAngle;

    private Vector3 startRight;

    // Start is called before the first frame update
    void Start()
    {
        // Shared by every instance, so the main camera is looked up once.
        if (cam == null)
        {
            cam = Camera.main;
        }

        // Aiming is measured from the direction held at start, not from the current one.
        startRight = transform.right;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
        // Flattened to the tentacle's depth so the direction stays in the 2D plane.
        mousePos.z = transform.position.z;
        mousePos -= transform.position;
        

        // Turns at most maxAngle degrees away from the start direction toward the cursor; a zero
        // magnitude delta keeps the length.
        transform.right = Vector3.RotateTowards(startRight, mousePos, maxAngle * Mathf.Deg2Rad, 0);
    }
}
