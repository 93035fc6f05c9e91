/*
 * Fits four wall objects and a floor to the edges of the main camera's view, and each frame draws
 * the camera's view outline at two distances as debug lines. Start caches the camera and its
 * transform and then calls Limit once. Limit turns viewport points into world positions and sizes
 * the walls from the world span of the full viewport. Update traces two cross-sections of the view
 * through GetCorners: yellow at the nearer distance and red at the farther one.
 */
using UnityEngine;

public class BoundLimit : MonoBehaviour
{
    public float boundHeight = 1f;
    public float boundWidth = 0.5f;
    public Transform left;
    public Transform right;
    public Transform top;
    public Transform bottom;
    public Transform d;
    public Vector2 offsetMin;
    public Vector2 offsetMax;

    private Camera theCamera;
    private Transform tx;
    /// <summary>
    /// Distances along the camera's forward axis at which the yellow and red outlines are drawn.
    /// </summary>
    private float upperDistance = 8.5f;
    private float lowerDistance = 12f;

    private void Start()
    {
        theCamera = Camera.main;
        tx = theCamera.transform;
        Limit();
    }

    public void Limit()
    {
        //计算地板的大小,左右边界框，上下边界框的位置。然后将他们赋值
        var z = tx.position.y;
        // Walls are raised by half their height, so a centre-pivoted wall of height boundHeight
        // rests on the sampled point.
        var height = new Vector3(0, boundHeight / 2f, 0);
        // The offsets are viewport fractions: offsetMin.x = 0 and offsetMax.x = 1 put the side
        // walls at the screen edges, and 0.1 and 0.9 pull them inward.
        left.position = theCamera.ViewportToWorldPoint(new Vector3(offsetMin.x, 0.5f, z)) + height;
        right.position = theCamera.ViewportToWorldPoint(new Vector3(offsetMax.x, 0.5f, z)) + height;
        bottom.position = theCamera.ViewportToWorldPoint(new Vector3(0.5f, offsetMin.y, z)) + height;
        top.position = theCamera.ViewportToWorldPoint(new Vector3(0.5f, offsetMax.y, z)) + height;
        var topRight = theCamera.ViewportToWorldPoint(new Vector3(1, 1, z));
        var bottomLeft = theCamera.ViewportToWorldPoint(new Vector3(0, 0, z));
        // Width comes from the x span and length from the z span of the whole viewport, not the
        // offset area, so walls span the full view even when they are moved inward.
        float floorWidth = topRight.x - bottomLeft.x;
        float floorLength = topRight.z - bottomLeft.z;
        top.localScale = bottom.localScale = new Vector3(floorWidth, boundHeight, boundWidth);
        left.localScale = right.localScale = new Vector3(boundWidth, boundHeight, floorLength);
        // The floor sits at the world origin, raised by boundHeight.
        d.position = Vector3.zero + Vector3.up * boundHeight;
        d.localScale = new Vector3(floorWidth, 1, floorLength);
    }

    // Update is called once per frame
    void Update()
    {
        FindUpperCorners();
        FindLowerCorners();
    }

    private void FindUpperCorners()
    {
        Vector3[] corners = GetCorners(upperDistance);
        Debug.DrawLine(corners[0], corners[1], Color.yellow);
        Debug.DrawLine(corners[1], corners[3], Color.yellow);
        Debug.DrawLine(corners[3], corners[2], Color.yellow);
        Debug.DrawLine(corners[2], corners[0], Color.yellow);
    }

    private void FindLowerCorners()
    {
        Vector3[] corners = GetCorners(lowerDistance);
        Debug.DrawLine(corners[0], corners[1], Color.red);
        Debug.DrawLine(corners[1], corners[3], Color.red);
        Debug.DrawLine(corners[3], corners[2], Color.red);
        Debug.DrawLine(corners[2], corners[0], Color.red);
    }

    private Vector3[] GetCorners(float distance)
    {
        Vector3[] corners = new Vector3[4];
        // With fieldOfView 60 and distance 10, the half height is 10 × tan(30°) ≈ 5.77, and the
        // half width is that times the aspect ratio.
        float halfFOV = (theCamera.fieldOfView * 0.5f) * Mathf.Deg2Rad;
        float aspect = theCamera.aspect;
        float height = distance * Mathf.Tan(halfFOV);
        float width = height * aspect;
        // Corners are ordered top-left, top-right, bottom-left, bottom-right, which is why the
        // outline is drawn 0-1-3-2-0.
        corners[0] = tx.position - (tx.right * width);
        corners[0] += tx.up * height;
        corners[0] += tx.forward * distance;
        corners[1] = tx.position + tx.right * width;
        corners[1] += tx.up * height;
        corners[1] += tx.forward * distance;
        corners[2] = tx.position - tx.right * width;
        corners[2] -= tx.up * height;
        corners[2] += tx.forward * distance;
        corners[3] = tx.position + tx.right * width;
        corners[3] -= tx.up * height;
        corners[3] += tx.forward * distance;
        return corners;
    }
}
