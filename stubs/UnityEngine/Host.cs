// Plain stand-in for the Unity engine (written from the calls in src/, not Unity's code): the host's
// part. It keeps the live objects, steps frames and calls the scripts' messages and coroutines,
// takes the player's input from its caller, and loads the scenes that its caller registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Everything Debug wrote, in order.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>The captions of the IMGUI buttons and labels drawn in the last frame.</summary>
		public static readonly List<string> GuiTexts = new List<string>();
		public static bool QuitRequested;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<Renderer, bool> visible = new Dictionary<Renderer, bool>();
		static List<Component> deferred;
		static (int index, bool additive)? pendingLoad;
		static float fixedClock;
		internal static string guiClick;
		internal static readonly HashSet<string> guiHeld = new HashSet<string>();

		/// <summary>Clears every object, scene, resource, log and input, and rewinds the clocks.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			doomed.Clear();
			sceneNames.Clear();
			scenes.Clear();
			resources.Clear();
			visible.Clear();
			Log.Clear();
			GuiTexts.Clear();
			deferred = null;
			pendingLoad = null;
			guiClick = null;
			guiHeld.Clear();
			QuitRequested = false;
			fixedClock = 0;
			Time.Reset();
			Input.Reset();
			Application.loadedLevel = -1;
			Application.loadedLevelName = string.Empty;
			Screen.width = 1920;
			Screen.height = 1080;
			PlayerPrefs.Reload();
			WWW.hosts.Clear();
		}

		/// <summary>Registers a scene under its name; its build index is the order of registration.</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneNames.Add(name);
			scenes[name] = build;
		}

		/// <summary>An asset that Resources.Load hands out by name.</summary>
		public static void RegisterResource(string name, Object asset)
		{
			resources[name] = asset;
		}

		/// <summary>Loads a registered scene at once, as the host does at start.</summary>
		public static void LoadScene(string name)
		{
			Load(sceneNames.IndexOf(name), false);
		}

		/// <summary>Builds objects as a scene would: their messages start once the whole build is done.</summary>
		public static void Build(Action build)
		{
			bool outer = deferred == null;
			if (outer) deferred = new List<Component>();
			try
			{
				build();
			}
			finally
			{
				if (outer)
				{
					List<Component> built = deferred;
					deferred = null;
					foreach (Component c in built) Sync(c);
				}
			}
		}

		/// <summary>Builds a prefab: an asset that no message reaches until it is instantiated.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			GameObject prefab = null;
			Build(() =>
			{
				prefab = build();
				MarkAsset(prefab);
			});
			return prefab;
		}

		static void MarkAsset(GameObject go)
		{
			go.asset = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) MarkAsset(child.gameObject);
		}

		// ---- input fed by the host ----

		public static void KeyDown(KeyCode key)
		{
			Input.pendingDown.Add(key);
		}

		public static void KeyUp(KeyCode key)
		{
			Input.pendingUp.Add(key);
		}

		/// <summary>A key pressed for one frame and released in the next.</summary>
		public static void PressKey(KeyCode key)
		{
			KeyDown(key);
			Step();
			KeyUp(key);
			Step();
		}

		public static void MouseDown(Vector2 position)
		{
			Input.mousePosition = position;
			Input.pendingMouseDown = true;
		}

		/// <summary>A finger on the screen for the next frame.</summary>
		public static void Touch(Vector2 position, TouchPhase phase)
		{
			Input.pendingTouches.Add(new Touch { position = position, phase = phase, fingerId = Input.pendingTouches.Count });
		}

		/// <summary>An IMGUI button, found by its caption, clicked in the next frame.</summary>
		public static void ClickGui(string caption)
		{
			guiClick = caption;
		}

		/// <summary>An IMGUI repeat button, found by its caption, held down or released.</summary>
		public static void HoldGui(string caption, bool held)
		{
			if (held) guiHeld.Add(caption);
			else guiHeld.Remove(caption);
		}

		/// <summary>A tap on a UI button: its onClick runs when it is active and interactable.</summary>
		public static void Click(GameObject target)
		{
			Button b = target.GetComponent<Button>();
			if (b != null && b.interactable && b.isActiveAndEnabled) b.onClick.Invoke();
		}

		public static void PointerDown(GameObject target, Vector2 position)
		{
			foreach (IPointerDownHandler h in target.GetComponents<IPointerDownHandler>())
				h.OnPointerDown(new PointerEventData { position = position });
		}

		public static void PointerUp(GameObject target, Vector2 position)
		{
			foreach (IPointerUpHandler h in target.GetComponents<IPointerUpHandler>())
				h.OnPointerUp(new PointerEventData { position = position });
		}

		public static void ApplicationPause(bool paused)
		{
			Send("OnApplicationPause", paused);
		}

		public static void ApplicationFocus(bool focused)
		{
			Send("OnApplicationFocus", focused);
		}

		// ---- the frame loop ----

		/// <summary>Runs frames until the given real seconds have passed.</summary>
		public static void Run(float seconds, float frame = 1f / 60f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += frame) Step(frame);
		}

		/// <summary>Runs frames until the condition holds; false if it never did within the real seconds.</summary>
		public static bool RunUntil(Func<bool> condition, float seconds = 10f)
		{
			for (float t = 0; t < seconds; t += 1f / 60f)
			{
				if (condition()) return true;
				Step();
			}
			return condition();
		}

		public static void Step(float seconds = 1f / 60f)
		{
			// A load that the host's input asked for between frames ends the frame that input belongs to.
			LoadPending();
			Time.Advance(seconds);
			Input.BeginFrame();
			CallStarts();
			fixedClock += Time.deltaTime;
			float delta = Time.deltaTime;
			// This loop puts no limit of its own on how many fixed steps one Step runs. Unity
			// limits a frame's catch-up through Time.maximumDeltaTime.
			while (fixedClock >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				fixedClock -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Send("FixedUpdate");
				foreach (Rigidbody2D body in FindAll(typeof(Rigidbody2D)).Cast<Rigidbody2D>()) body.Simulate(Time.fixedDeltaTime);
				Resume(c => c.wait is WaitForFixedUpdate);
			}
			Time.deltaTime = delta;
			CallStarts();
			Send("Update");
			if (coroutines.Any(c => c.wait is WWW w && !w.isDone)) System.Threading.Thread.Sleep(2);
			Resume(c => c.wait is WaitForSeconds ? Time.time >= c.readyTime && Time.frameCount >= c.readyFrame
				: c.wait is WWW w ? w.isDone
				: !(c.wait is WaitForFixedUpdate || c.wait is WaitForEndOfFrame || c.wait is Coroutine) && Time.frameCount >= c.readyFrame);
			Send("LateUpdate");
			foreach (Animation a in FindAll(typeof(Animation)).Cast<Animation>()) a.Advance(Time.deltaTime);
			foreach (AudioSource s in FindAll(typeof(AudioSource)).Cast<AudioSource>()) s.Advance(Time.deltaTime);
			CheckVisibility();
			GuiTexts.Clear();
			// OnGUI runs once per Step here, and a ClickGui caption is seen only by that one pass.
			// Unity calls OnGUI several times a frame, for layout, repaint and each input event.
			Send("OnGUI");
			guiClick = null;
			Resume(c => c.wait is WaitForEndOfFrame);
			// A destroy with no delay takes effect here only at the end of the Step, after OnGUI
			// and the end-of-frame coroutines have run. Unity finishes it before rendering, so in
			// Unity those end-of-frame coroutines come after the object is gone.
			foreach (var d in doomed.ToArray())
			{
				if (Time.time + 1e-5f < d.time) continue;
				doomed.Remove(d);
				DestroyNow(d.obj);
			}
			LoadPending();
		}

		static void LoadPending()
		{
			if (pendingLoad.HasValue)
			{
				var load = pendingLoad.Value;
				pendingLoad = null;
				Load(load.index, load.additive);
			}
		}

		internal static void RequestLoad(int index, bool additive)
		{
			if (index < 0 || index >= sceneNames.Count)
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded: it is not registered");
				return;
			}
			pendingLoad = (index, additive);
		}

		internal static void RequestLoad(string name, bool additive)
		{
			if (!scenes.ContainsKey(name)) Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered");
			else RequestLoad(sceneNames.IndexOf(name), additive);
		}

		static void Load(int index, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep).ToArray()) DestroyNow(go);
				Application.loadedLevel = index;
				Application.loadedLevelName = sceneNames[index];
			}
			Build(scenes[sceneNames[index]]);
		}

		static void CallStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.live || mb.started || mb.destroyed) continue;
				mb.started = true;
				Call(mb, "Start");
			}
		}

		static void Send(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && !mb.destroyed && (mb.started || message.StartsWith("OnApp"))) Call(mb, message, args);
		}

		internal static bool IsVisible(Renderer r)
		{
			return visible.TryGetValue(r, out bool seen) && seen;
		}

		static void CheckVisibility()
		{
			Camera[] cameras = FindAll(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray();
			foreach (Renderer r in FindAll(typeof(Renderer)).Cast<Renderer>())
			{
				// A renderer counts as visible only when its bounds meet the view bounds of an
				// enabled Camera. Unity's visibility also counts the editor's scene view and
				// shadow casting.
				visible[r] = r.enabled && cameras.Any(c => c.ViewBounds().Intersects(r.bounds));
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		/// <summary>Calls a message; one that returns IEnumerator runs as a coroutine. An exception is logged, as Unity does.</summary>
		static void Call(MonoBehaviour mb, string message, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m == null) return;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
				// Any message that returns IEnumerator becomes a coroutine here. Unity allows this
				// for Start and some event messages, but not for Awake, Update, FixedUpdate or
				// LateUpdate.
				if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
			}
		}

		// ---- objects ----

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray())
					if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
			}
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return SetTransform(go, type);
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			Sync(c);
			return c;
		}

		/// <summary>Adding a RectTransform replaces the plain Transform, as in Unity.</summary>
		static Component SetTransform(GameObject go, Type type)
		{
			Transform old = go.transform;
			if (old != null && type.IsInstanceOfType(old)) return old;
			Transform t = (Transform)Activator.CreateInstance(type, true);
			t.go = go;
			if (old != null)
			{
				t.localPosition = old.localPosition;
				t.localRotation = old.localRotation;
				t.localScale = old.localScale;
				t.children.AddRange(old.children);
				foreach (Transform child in old.children) child.parentField = t;
				t.parentField = old.parentField;
				if (old.parentField != null) old.parentField.children[old.parentField.children.IndexOf(old)] = t;
				go.components.Remove(old);
			}
			go.components.Insert(0, t);
			go.transform = t;
			return t;
		}

		internal static void SyncTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Sync(c);
			foreach (Transform child in go.transform.children.ToArray()) SyncTree(child.gameObject);
		}

		/// <summary>Awake, OnEnable and OnDisable as the object's active state and the behaviour's enabled flag change.</summary>
		internal static void Sync(Component c)
		{
			if (deferred != null)
			{
				deferred.Add(c);
				return;
			}
			if (!(c is MonoBehaviour mb) || mb.destroyed) return;
			GameObject go = mb.gameObject;
			if (go.activeInHierarchy && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			bool shouldLive = go.activeInHierarchy && mb.enabledField && mb.awoken && !mb.destroyed;
			if (shouldLive && !mb.live)
			{
				mb.live = true;
				Call(mb, "OnEnable");
			}
			else if (!shouldLive && mb.live)
			{
				mb.live = false;
				Call(mb, "OnDisable");
			}
			if (!go.activeInHierarchy) StopCoroutines(r => r.owner == mb);
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj is object) doomed.Add((obj, Time.time + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
				go.transform.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is MonoBehaviour mb)
			{
				if (mb.live) Call(mb, "OnDisable");
				mb.live = false;
				if (mb.awoken) Call(mb, "OnDestroy");
				StopCoroutines(r => r.owner == mb);
				behaviours.Remove(mb);
			}
			if (obj is Component comp && !(obj is Transform))
			{
				comp.gameObject.components.Remove(comp);
				if (comp is Renderer r) visible.Remove(r);
			}
			obj.destroyed = true;
		}

		/// <summary>A copy of a GameObject hierarchy whose references into the original point into the copy.</summary>
		internal static Object Clone(Object original)
		{
			// A ScriptableObject copy is a plain memberwise clone. Its arrays and lists stay
			// shared with the original and its name gets no "(Clone)", whereas Unity's copy does
			// get that suffix.
			if (original is ScriptableObject so) return (Object)so.ShallowCopy();
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
			var map = new Dictionary<object, object>();
			GameObject copy = null;
			Build(() =>
			{
				copy = CloneTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map.ToArray())
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
			});
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.activeField = source.activeField;
			if (source.transform is RectTransform) AddComponent(copy, typeof(RectTransform));
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.go = copy;
				if (c is Behaviour b) ((Behaviour)cc).enabledField = b.enabledField;
				copy.components.Add(cc);
				if (cc is MonoBehaviour mb) behaviours.Add(mb);
				deferred.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		static bool Serialized(FieldInfo f)
		{
			// Private fields of types declared in the same assembly as Host are copied even
			// without SerializeField. Unity's Instantiate copies only public or SerializeField
			// fields.
			return !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.DeclaringType.Assembly == typeof(Host).Assembly);
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(to, Remap(f.GetValue(from), map, f.FieldType));
		}

		static object Remap(object value, Dictionary<object, object> map, Type type)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map, null), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map, null));
				return copy;
			}
			// A copied event calls the copy's own components where the original's called the original's.
			if (value is UnityEngine.Events.UnityEvent e)
				return e.Copy(call => call.Target is Object o2 && map.TryGetValue(o2, out object to) ? (UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), to, call.Method) : call);
			if (value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate))
			{
				object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, root = routine, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(which).ToArray())
			{
				c.done = true;
				coroutines.Remove(c);
			}
		}

		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && coroutines.Contains(c) && ready(c)) Advance(c);
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
					more = false;
					c.stack.Clear();
				}
				if (c.done) return;
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count > 0) continue;
					c.done = true;
					coroutines.Remove(c);
					foreach (Coroutine w in c.waiters.ToArray()) Advance(w);
					return;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				if (y is Coroutine inner)
				{
					if (inner.done) continue;
					inner.waiters.Add(c);
				}
				c.wait = y;
				c.readyFrame = Time.frameCount + 1;
				if (y is WaitForSeconds s) c.readyTime = Time.time + s.seconds;
				return;
			}
		}
	}
}
