/*
 * Keeps a set of scene objects inactive except those whose horizontal extent overlaps a window
 * centred on a followed transform. Create must run first, because it sets the followed transform
 * and the camera that size the window. SetObjects<T> or SetUntaggedSprites then gathers objects
 * and deactivates them. StartActivation sorts the objects by left edge and splits them into a left
 * stack, an active list and a right stack, with each stack's top nearest the window. After that,
 * every Update moves objects between these three groups as the followed transform moves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ObjectsActivator : MonoBehaviour {


	private class PositionComparer : IComparer<TObject> {
		
		/// <summary>
		/// Orders objects by ascending left edge (center - size). For example, with left edges 2
		/// and 5, 5.CompareTo(2) is 1, which is negated to -1, so the object at 2 sorts first.
		/// </summary>
		public int Compare (TObject t1, TObject t2) {
			return -(t2.center - t2.size).CompareTo(t1.center - t1.size);
		}
	}
	
	private class TObject {
		public Transform transform; 
		private float ds;
		private float _size;
		public float size {
			get {
				return _size;
			}
			set {
				_size = value;
			}
		}

		public float center {
			get {
				// ds is fixed when the object is built, so the centre follows the transform's
				// movement while keeping its offset from the renderer bounds.
				return (transform.position.x-ds);
			}
		}
		
		public float leftX {
			get {
				return center-size;
			}
		}
		
		public float rightX {
			get {
				return center+size;
			}
		}
		
		public TObject(Transform transform) {
			this.transform = transform;
			CountSize();
		}
		
		private void CountSize() {
			Renderer r = transform.GetComponent<Renderer>();
			// Without a renderer on the object itself, the bounds start as a zero-size box at the
			// transform's position, so that point is always inside the result.
			Bounds b = r?r.bounds:new Bounds(transform.position, new Vector3(0, 0, 0));
			Renderer[] renderers = transform.gameObject.GetComponentsInChildren<Renderer>();
			foreach(Renderer rr in renderers)
				if (rr!=r)
					b.Encapsulate(rr.bounds);
			// For example, renderers spanning x 4 to 8 with the transform at x 5 give a size of 2
			// and a ds of -1, so center is 5 - (-1) = 6.
			size = b.extents.x;
			ds = transform.position.x-b.center.x;
		}
	}

	private Stack<TObject> leftStack = new Stack<TObject>();
	private Stack<TObject> rightStack = new Stack<TObject>();
	
	private List<TObject> activeTrans = new List<TObject>();
	
	private static ObjectsActivator _activator;
	public static ObjectsActivator activator {
		get {
			return _activator;
		}
		set {
			_activator = value;
		}
	}
	
	private Transform followTransform;
	private Camera mainCamera;
	
	private List<Transform> objectsToDestroy = new List<Transform>();
	
	private List<TObject> allTransforms = new List<TObject>();
	
	PositionComparer positionComparer = new PositionComparer ();
	
	private LinkedListNode<TObject> node;
	
	public float distanceToActivate = 0.5f;
	
	/// <summary>
	/// FindObjectsOfType returns only active objects. Decrementing i after each removal keeps the
	/// loop from skipping the element that slides into the freed index.
	/// </summary>
	public void SetObjects<T> () {
		List<Transform> objectsToInclude = new List<Transform>(FindObjectsOfType<Transform>());
		for(int i = 0; i < objectsToInclude.Count; i++) {
			Transform t = objectsToInclude[i];
			if(t.gameObject.GetComponent(typeof(T))==null) {
				objectsToInclude.Remove(t);
				i--;
			}
		}
		foreach(Transform t in objectsToInclude) {
			allTransforms.Add(new TObject(t));
			t.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Takes untagged tk2d sprites that are either at the root or whose parent's name contains
	/// "objects", ignoring case.
	/// </summary>
	public void SetUntaggedSprites() {
		tk2dSprite[] sprites = FindObjectsOfType<tk2dSprite>();
		foreach(tk2dSprite sprite in sprites)
			if(sprite.gameObject.tag=="Untagged") {
				bool add = false;
				if(sprite.transform.parent==null)
					add = true;
				else if(sprite.transform.parent.gameObject.name.ToLower().Contains("objects"))
					add = true;
				if(add) {
					allTransforms.Add(new TObject(sprite.transform));
					sprite.gameObject.SetActive(false);
				}
			}
	}
	
	public void DeactivateObjectsWithTag(string tag) {
		GameObject[] goes = GameObject.FindGameObjectsWithTag(tag);
		foreach(GameObject go in goes)
			go.SetActive(false);
	}
	
	/// <summary>
	/// Adds the component to the main camera's object and registers it as the shared static
	/// activator.
	/// </summary>
	public static ObjectsActivator Create(Transform followTransform, float distance = 3f) {
		ObjectsActivator activator = Camera.main.gameObject.AddComponent<ObjectsActivator>();
		ObjectsActivator.activator = activator;
		activator.followTransform = followTransform;
		activator.distanceToActivate = distance;
		activator.mainCamera = Camera.main;
		return activator;
	}
	

	private bool _isStart = false;
	public void StartActivation () {
		allTransforms.Sort(positionComparer);
		// Pushing from last to first leaves the smallest left edge on top of rightStack.
		for(int i = allTransforms.Count-1; i>=0; i--) {
			allTransforms[i].transform.gameObject.SetActive(false);
			rightStack.Push(allTransforms[i]);
		}
		while(rightStack.Count > 0 && rightStack.Peek().rightX <= followTransform.position.x-distance) {
			leftStack.Push(rightStack.Pop());
		}
		// Activates objects whose left edge lies within the window's right bound; the rest stay on
		// rightStack.
		while(rightStack.Count > 0 && rightStack.Peek().leftX <= followTransform.position.x+distance) {
			activeTrans.Add(rightStack.Pop());
			activeTrans[activeTrans.Count-1].transform.gameObject.SetActive(true);
		}
		_isStart = true;
	}
	
	void Update () {
		// Does nothing until StartActivation has filled the groups.
		if(!_isStart)
			return;
		UpdateObjects();
	}
	
	void UpdateObjects() {
		for(int i = 0; i < activeTrans.Count; i++) {
			TObject to = activeTrans[i];
			// An object reported as destroyed is dropped from every group rather than moved to a
			// stack.
			if(objectsToDestroy.Contains(to.transform)) {
				to.transform.gameObject.SetActive(false);
				activeTrans.Remove(to);
				i--;
			} else if(to.rightX < followTransform.position.x-distance) {
				to.transform.gameObject.SetActive(false);
				leftStack.Push(to);
				activeTrans.Remove(to);
				i--;
			} else if(to.leftX > followTransform.position.x+distance) {
				to.transform.gameObject.SetActive(false);
				rightStack.Push(to);
				activeTrans.Remove(to);
				i--;
			} else {
				to.transform.gameObject.SetActive(true);
			}
		}
		// Reports only take effect for objects that are active at this point; reports for objects
		// sitting in a stack are cleared without effect.
		objectsToDestroy.Clear();
		
		if(rightStack.Count>0) {
			// Objects popped here are only added to the list. They are switched on by the loop
			// above on the next frame if they are still in the window. The break stops Peek from
			// throwing on an empty stack.
			while(rightStack.Peek().leftX <= followTransform.position.x+distance) { 
				activeTrans.Add(rightStack.Pop());
				if(rightStack.Count == 0)
					break;
			}
		}
		if(leftStack.Count>0) {
			while(leftStack.Peek().rightX >= followTransform.position.x-distance) {
				activeTrans.Add(leftStack.Pop());
				if(leftStack.Count == 0)
					break;
			}
		}
	}
	
	/// <summary>
	/// Half the visible width multiplied by (1 + distanceToActivate). For example, an orthographic
	/// size of 5, an aspect of 1.6 and a distanceToActivate of 3 give 5 * 1.6 * 4 = 32 units on
	/// each side.
	/// </summary>
	float distance {
		get {
			return mainCamera.orthographicSize*mainCamera.aspect*(1+distanceToActivate);
		}
	}
	
	public void DestroyedObject(GameObject obj) {
		DestroyedTransform(obj.transform);
	}
	
	public void DestroyedTransform(Transform transform) {
		objectsToDestroy.Add(transform);
	}

}
