// Plain stand-in for the Unity engine (written from the calls in src/, not Unity's code): the object
// model. Objects, GameObjects and their components, behaviours with coroutines, transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] string _name = string.Empty;
		[NonSerialized] internal bool destroyed;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		/// <summary>Unity's null rule: a destroyed object equals null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// Unity writes the full type name here, as "Main Camera (UnityEngine.Camera)"; this
			// stub writes only the short name.
			return name + " (" + GetType().Name + ")";
		}

		internal object ShallowCopy()
		{
			return MemberwiseClone();
		}

		public static Object Instantiate(Object original)
		{
			return Host.Clone(original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The position and rotation are set only after Build has run Awake and OnEnable, so
			// those see the original's transform. In Unity, Awake already sees the given position.
			Object copy = Host.Clone(original);
			Transform t = copy is Component c ? c.transform : ((GameObject)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			Host.Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Host.Destroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Host.FindAll(typeof(T)).Cast<T>().ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeField = true, keep, asset;

		/// <summary>
		/// Any string is accepted as a tag. Unity throws when a tag that is not defined is
		/// assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Host.Register(this);
			Host.AddComponent(this, typeof(Transform));
		}

		public Transform transform { get; internal set; }

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeField; }
		}

		public bool activeInHierarchy
		{
			get { return activeField && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeField == value) return;
			activeField = value;
			Host.SyncTree(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			return Host.AddComponent(this, type);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		}

		public T[] GetComponents<T>()
		{
			return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
		}

		/// <summary>This object's components and those of its descendants; inactive ones only when asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children.ToArray())
				Collect(child.gameObject, includeInactive, found);
		}

		/// <summary>The first active object of that name; a name with a '/' is a path from that object down.</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split(new[] { '/' }, 2);
			return Host.FindAll(typeof(GameObject)).Cast<GameObject>().Where(g => g.name == path[0])
				.Select(g => path.Length == 1 ? g : g.transform.Find(path[1])?.gameObject)
				.FirstOrDefault(g => g != null && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws.
			return Host.FindAll(typeof(GameObject)).Cast<GameObject>().Where(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return go.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return go.GetComponents<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return go.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				Host.Sync(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledField && go.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, live, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var method = Host.FindMethod(GetType(), methodName);
			var routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			return Host.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Host.StopCoroutines(c => c == routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Host.StopCoroutines(c => c.owner == this && c.root == routine);
		}

		public void StopCoroutine(string methodName)
		{
			Host.StopCoroutines(c => c.owner == this && c.methodName == methodName);
		}

		public void StopAllCoroutines()
		{
			Host.StopCoroutines(c => c.owner == this);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
		internal object wait;
		internal int readyFrame;
		internal float readyTime;
		internal bool done;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			// No Awake or OnEnable is called on the new instance. Unity calls both when it creates
			// a ScriptableObject.
			return (T)Activator.CreateInstance(typeof(T), true);
		}
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentField;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentField; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return parentField == null ? this : parentField.root; }
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentField != null) parentField.children.Remove(this);
			parentField = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
			Host.SyncTree(go);
		}

		public Vector3 position
		{
			get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
			set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
			set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = Quaternion.Inverse(rotation) * (point - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>A child by name, or by a path of names separated by '/'.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}
	}

	public class RectTransform : Transform
	{
	}
}
