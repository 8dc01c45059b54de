/*
 * Creates an activator that follows the main camera with distance 3, then starts it.
 */
using UnityEngine;

public class ObjectsActivatorExample : MonoBehaviour {

	// Use this for initialization
	void Start () {
		ObjectsActivator oa = ObjectsActivator.Create(Camera.main.gameObject.transform, 3);
		oa.StartActivation();
	}

}
