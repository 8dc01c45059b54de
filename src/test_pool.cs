/*
 * Test screen for Pool. After Start calls Pool.Init, OnGUI draws four columns of buttons that play
 * explosion animations at dynamicPoint or spawn scrap pieces through Pool.Scrap and
 * Pool.ScrapDirt. The column property and button together handle layout: changing column resets
 * the vertical offset, and each button call draws at the current column and offset, then moves the
 * offset down.
 */
using UnityEngine;

public class test_pool : MonoBehaviour {

	public Transform dynamicPoint;

	const int buttonWidth = 75;
	const int buttonHeigh = 35;
	
	// Use this for initialization
	void Start () {
		Init ();
	}
	
	void Init(){
		Pool.Init ();
	}

	float offset1;

	int _column;
	/// <summary>
	/// Setting a different column resets offset1 to 10. Each OnGUI pass ends at column 4 and starts
	/// again at column 1, so the layout restarts from the top every pass.
	/// </summary>
	int column{
		get{
			return _column;
		}set{
			offset1 = _column == value ? offset1 : 10;
			_column = value;
		}
	}

	void OnGUI(){

		column = 1;
		button ("none", delegate {Pool.Animate (Pool.Explosion.none, dynamicPoint.position);});
		button ("exp1", delegate {Pool.Animate (Pool.Explosion.exp1, dynamicPoint.position);});
		// exp2 to exp4 pass the Transform itself to Pool.Animate rather than its position.
		button ("exp2", delegate { Pool.Animate (Pool.Explosion.exp2, dynamicPoint); });
		button ("exp3", delegate { Pool.Animate (Pool.Explosion.exp3, dynamicPoint); });
		button ("exp4", delegate { Pool.Animate (Pool.Explosion.exp4, dynamicPoint); });
		button ("smoke_03", delegate {Pool.Animate(Pool.Explosion.smoke_03, dynamicPoint.position);});
		button ("skull", delegate {Pool.Animate(Pool.Explosion.skull, dynamicPoint.position);});
		button ("vulcano", delegate {Pool.Animate(Pool.Explosion.vulcano, dynamicPoint.position);});

		column = 2;
		button ("none", delegate {ObjectDestroy(Pool.Scraps.none);});
		button ("w1_brick", delegate {ObjectDestroy(Pool.Scraps.w1_brick);});
		button ("w1_vase1", delegate {ObjectDestroy(Pool.Scraps.w1_vase1);});
		button ("w1_vase2", delegate {ObjectDestroy(Pool.Scraps.w1_vase2);});
		button ("w1_wheel", delegate {ObjectDestroy(Pool.Scraps.w1_wheel);});
		button ("w2_box1", delegate {ObjectDestroy(Pool.Scraps.w2_box1);});
		button ("w2_box2", delegate {ObjectDestroy(Pool.Scraps.w2_box2);});
		button ("w2_stone", delegate {ObjectDestroy(Pool.Scraps.w2_stone);});

		column = 3;
		button ("w3_barrel_blue", delegate {ObjectDestroy(Pool.Scraps.w3_barrel_blue);});
		button ("w3_barrel_green", delegate {ObjectDestroy(Pool.Scraps.w3_barrel_green);});
		button ("w3_barrel_brown", delegate {ObjectDestroy(Pool.Scraps.w3_barrel_brown);});
		button ("w3_icicle", delegate {ObjectDestroy(Pool.Scraps.w3_icicle);});
		button ("w3_snow", delegate {ObjectDestroy(Pool.Scraps.w3_snow);});
		button ("w4_coffin1", delegate {ObjectDestroy(Pool.Scraps.w4_coffin1);});
		button ("w4_coffin2", delegate {ObjectDestroy(Pool.Scraps.w4_coffin2);});
		button ("w4_coffin3", delegate {ObjectDestroy(Pool.Scraps.w4_coffin3);});
		button ("w4_stone", delegate {ObjectDestroy(Pool.Scraps.w4_stone);});

		column = 4;
		// Buttons with repeat true fire on every OnGUI pass while held down, so pieces keep
		// spawning for as long as the mouse stays pressed.
		button ("scrap1", delegate { 
			Pool.ScrapDirt(Pool.Scraps.scrap1, new Vector3(-3,0), 10f,1f,2f,false,.3f);
			Pool.ScrapDirt(Pool.Scraps.w4_coffin2, new Vector3(3,0), 10f,4f,2f,false,.3f);
		},true);

		button ("scrap2", delegate {ObjectDestroy(Pool.Scraps.scrap2);});

		button ("scrap3", delegate {OnCollision();});

		button ("scrap4", delegate {
			Pool.Scrap(Pool.Scraps.scrap4, new Vector3(Random.Range(-.3f,.3f), Random.Range(-.3f,.3f)));
		},true);

		button ("scrap5", delegate {ObjectDestroy(Pool.Scraps.scrap5);});

		button ("scrap6", delegate {
			Pool.Scrap(Pool.Scraps.scrap6, new Vector3(Random.Range(-.3f,.3f), Random.Range(-.3f,.3f)));
		},true);

		button ("scrap7", delegate {
			Pool.Scrap(Pool.Scraps.scrap7, new Vector3(Random.Range(-.3f,.3f), Random.Range(-.3f,.3f)));
		},true);




	}

	void OnCollision(){
		// Spawns up to 14 scrap3 pieces at the origin with random int arguments:
		// Random.Range(-30,30) gives -30 to 29 and Random.Range(1,5) gives 1 to 4. It stops at the
		// first call that returns no object.
		for (int j = 0; j < 2; j ++) {
			for (int i = 0; i < 7; i++) {
				GameObject o =Pool.Scrap(Pool.Scraps.scrap3, Vector3.zero, Random.Range(-30,30), Random.Range(1,5), Random.Range(.01f, .6f),true,.5f);
				if(!o)return;
				// Turns each piece to 90 degrees plus -30 to 29 about the z axis.
				o.transform.rotation = Quaternion.AngleAxis(90+Random.Range(-30,30), Vector3.forward);
			}
		}
	}

	void ObjectDestroy(Pool.Scraps scrap){
		// Spawns eight pieces, with the third argument fanned out in steps of 22 plus jitter: i 0
		// gives -99 to -82 and i 7 gives 55 to 72. The fourth argument is 4 to 6.
		if (scrap != Pool.Scraps.none) { 
			for (int i = 0; i < 8; i++){
				Pool.Scrap(scrap, Vector3.one, -90 + i * 22 + Random.Range(-9,9), 5 +  Random.Range(-1,2), 2f,true,.1f);
			}
		}
	}

	void   button( string _name,   System.Action       _action,  bool repeat = false  ) {
		// x = 10 * column + 75 * (column - 1), so column 1 gives 10, column 2 gives 95 and column
		// 4 gives 265; y is the running offset.
		Rect newRect = new Rect( 10 * column + buttonWidth * (column-1), offset1 ,  buttonWidth, buttonHeigh);

		// Advances by the 35-pixel button height plus a 10-pixel gap.
		offset1 += 45;

		if (repeat) {
			if (GUI.RepeatButton (newRect, _name)) {
				_action ();
			}
		} else {
			if (GUI.Button (newRect, _name)) {
				_action ();
			}
		}
	}

}
