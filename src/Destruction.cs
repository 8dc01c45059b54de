/*
 * Turns a click or tap into a world point on this camera, carves a circle out of the terrain there
 * through EasyHill2DManager, and spawns a particle effect at that spot. Escape quits the app.
 */
using UnityEngine;
public class Destruction : MonoBehaviour{
	
	bool destroyToggle;
	public ParticleSystem par;
	void Start () {
        EasyHill2DManager.Instance().getAllHill2DNodes();
	}
	
	// Update is called once per frame
	void Update () {
		
		// Requiring zero touches stops a tap from also being handled here, since Unity can report
		// touches as mouse clicks.
		if (Input.GetMouseButtonDown (0) && Input.touchCount == 0) {
			 
			
				 
				Vector3 open = GetComponent<Camera> ().ScreenToWorldPoint (Input.mousePosition);
				EasyHill2DManager.Instance().DestructSegmentCircle(open.x, open.y, 5f, 0.2f);
				Instantiate(par,open,Quaternion.identity);
			 
		}
		
		if (Input.touchCount > 0) {
			 
			// Only the start of the first touch counts, so holding a finger down destroys once.
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				
				 
					 
					Vector3 open = GetComponent<Camera> ().ScreenToWorldPoint (Input.touches[0].position);
					EasyHill2DManager.Instance().DestructSegmentCircle(open.x, open.y, 5f, 0.2f);
					ParticleSystem p=(ParticleSystem)Instantiate(par,open,Quaternion.identity);
					p.gameObject.SetActive(true);
				 
			}
		}
		
		if (Input.GetKeyUp(KeyCode.Escape)){ 
			Application.Quit(); 
		} 
		
	}
	void OnGUI() {
        GUI.Label(new Rect(25, 25, 400, 200), "Click or Touch on the terrain to destroy it.");
		
	}
}
