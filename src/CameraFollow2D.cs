/*
 * Keeps the camera on the target and clamps it so the view never shows below y = 0 or beyond the
 * horizontal bounds from EasyHill2DManager. Start caches those bounds and the view size once;
 * FixedUpdate moves the camera, then applies the clamps in order.
 */
using UnityEngine;

public class CameraFollow2D : MonoBehaviour {
	 
	public Transform target;
	public float delay = 10000;
	public float distance = 40;
    public float maxX;
    public float minX;
	float height;
    float width;
    Camera cam;
	void Start () {
        minX = EasyHill2DManager.Instance().getMinX();
        maxX = EasyHill2DManager.Instance().getMaxX();
        cam = Camera.main;
        // Visible world height of an orthographic camera is twice its size, e.g. size 5 gives 10
        // units, and width scales that by aspect.
        height = 2f * cam.orthographicSize;
        width = height * cam.aspect; 
    }
	 
    void Update()
    {  }
    
	void FixedUpdate() {
		
		// Lerp clamps t to 1, so with delay 10000 any realistic step makes this snap to the target
		// rather than ease.
		transform.position = Vector3.Lerp (transform.position, target.position+new Vector3(0,0,-distance), Time.deltaTime*delay);

		// height/2 equals orthographicSize, so the bottom edge of the view is held at y = 0.
		if(transform.position.y < height/2)
		{
            transform.position = new Vector3(transform.position.x, GetComponent<Camera> ().orthographicSize, transform.position.z);
		}
        // With width 20 and minX 0, the centre may not go below x = 10.
        if (transform.position.x < (minX + (width / 2)))
        {
            transform.position = new Vector3( minX+(width/2),transform.position.y, transform.position.z);
        }
        // This check runs last, so if the bounds are narrower than the view, the right-hand limit
        // wins.
        if(transform.position.x>(maxX-(width/2)))
        {
            transform.position = new Vector3(maxX-(width / 2), transform.position.y, transform.position.z);
        }
	}
}
