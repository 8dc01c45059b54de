using UnityEngine;

/// <summary>
/// The race camera: it follows the player's car, and once the race is on it eases its size to
/// the zoom for speed.
/// </summary>
public class CarFollow : MonoBehaviour
{
	[System.Serializable]
	public class Zoom
	{
		public float ZoomOnSpeed;
		public float Speed = 1f;
	}

	public Transform target;
	public Vector3 offset = new Vector3(0, 0, -10);
	public Zoom zoom = new Zoom();

	void LateUpdate()
	{
		transform.position = target.position + offset;
		if (zoom.ZoomOnSpeed > 0)
		{
			Camera cam = GetComponent<Camera>();
			cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, zoom.ZoomOnSpeed, zoom.Speed * Time.deltaTime);
		}
	}
}
