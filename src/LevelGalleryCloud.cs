/*
 * Each frame, moves this object by the scroll content's local movement, scaled per axis by
 * dxyMovement.
 */
using UnityEngine;

public class LevelGalleryCloud : MonoBehaviour {
	public Transform scrollContent;
	Vector3 prevContentPosition;
	public Vector2 dxyMovement = Vector2.one;

	void Start() {
		prevContentPosition = scrollContent.transform.localPosition;
	}

	void Update() {
		if(prevContentPosition != scrollContent.localPosition) {
			Vector3 delta = scrollContent.localPosition - prevContentPosition;
			prevContentPosition = scrollContent.localPosition;
			// With dxyMovement (0.5, 0) and a content move of (10, 4), this object moves by (5,
			// 0).
			delta.x = delta.x * dxyMovement.x;
			delta.y = delta.y * dxyMovement.y;
			transform.localPosition += delta;
		}
	}
}
