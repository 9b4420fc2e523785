/*
 * Moves the orthographic camera toward a target with a dead zone and map limits. Start turns the
 * camera's view into half-extents. Each FixedUpdate then follows the target only once it strays
 * more than window from the stored focus point, clamps that point so the view stays inside the
 * four bounds, and eases the camera toward it at z -10.
 */
using UnityEngine;

public class CameraLerp : MonoBehaviour
{
    public Transform target;
    public float movementSpeed;
    [SerializeField]
    private float Width;
    [SerializeField]
    private float Height;
    [SerializeField]
    private float xpos;
    [SerializeField]
    private float ypos;
    [SerializeField]
    private float rightBounds = 1000;
    [SerializeField]
    private float topBounds = 1000;
    [SerializeField]
    private float leftBounds = -1000;
    [SerializeField]
    private float bottomBounds = -1000;

    [SerializeField]
    private float window = 1;


    void Start()
    {

        // These are half-extents of the view: with orthographicSize 5 and aspect 1.6, Height
        // becomes 10 then 5, and Width becomes 16 then 8.
        Height = 2f * GetComponent<Camera>().orthographicSize;
        Width = Height * GetComponent<Camera>().aspect;
        Height *= .5f;
        Width *= .5f;
    }

    void FixedUpdate()
    {
        if (target != null)
        {
            //x
            if (target.position.x < xpos - window || target.position.x > xpos + window)
            {
                xpos = target.position.x;
            }
            //y
            if (target.position.y < ypos - window || target.position.y > ypos + window)
            {
                ypos = target.position.y;
            }

            //if it is off map
            if (xpos - Width < leftBounds)
            {
                xpos = Width + leftBounds;
            }
            else if (xpos + Width > rightBounds)
            {
                xpos = rightBounds - Width;
            }
            if (ypos - Height < bottomBounds)
            {
                ypos = Height + bottomBounds;
            }
            else if (ypos + Height > topBounds)
            {
                ypos = topBounds - Height;
            }
            transform.position = Vector3.Lerp(transform.position, new Vector3(xpos, ypos, -10), movementSpeed);
            transform.position = new Vector3(transform.position.x, transform.position.y, -10);
        }
    }

    public void SetTarget(Transform _target)
    {
        target = _target;
    }
}
