/*
 * Drives a ball with a downward force and culls terrain segments each frame.
 */
using UnityEngine;

public class test : MonoBehaviour {
 
 

	void Awake()
	{


	}


	 
	void Start () {
        // Culling must be set up here before CullSegments runs in Update.
        EasyHill2DManager.Instance().InitCulling();
	 }
	
	// Update is called once per frame
	void Update () {
        EasyHill2DManager.Instance().CullSegments();
        if (Input.GetKey(KeyCode.Space) || Input.touchCount > 0) {
			// The force is added every frame while the key or touch is held.
			GetComponent<Rigidbody2D>().AddForce(Vector2.up *-100);
		}
		
		
		if (Input.GetKeyUp(KeyCode.Escape)){ 
			Application.Quit(); 
		} 

		// A second finger reloads the first scene in the build; that touch also pushes the ball.
		if (Input.touchCount > 1) {
			 Application.LoadLevel (0);
		}
			
	 
		
	}

	void OnGUI()
	{
        GUI.Label(new Rect(25, 25, 400, 200), " Touch screen or press Space to accelerate the ball downwards.");

	}
}
