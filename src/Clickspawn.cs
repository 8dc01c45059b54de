/*
 * Spawns a copy of Brick 10 units in front of the camera at the cursor on each left click, and
 * destroys it five seconds later.
 */
using UnityEngine;

public class Clickspawn : MonoBehaviour {
	public GameObject Brick;
	
	void Update () {
		if (Input.GetMouseButtonDown(0))
		{
			GameObject clone;
			clone = Instantiate(Brick, Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0,0,10)), Brick.transform.rotation) as GameObject;
            clone.transform.Rotate(0,0,Random.Range(0,0));
            clone.transform.localScale = new Vector3(Random.Range(1f,2f),0.6f,1)*0.4f;
            // Mass scales with face area: a random width of 1.5 gives 0.6 by 0.24, so the mass is
            // 7.2.
            clone.GetComponent<Rigidbody2D>().mass = clone.transform.localScale.x*clone.transform.localScale.y*50f;
            Destroy(clone,5f);
		}
	}
}
