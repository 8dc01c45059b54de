using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Explosions and scraps taken from a fixed number of reused objects of each kind. The prefab of a
/// kind is the Resources asset "Pool/&lt;kind&gt;"; a kind without one has no objects.
/// </summary>
public static class Pool
{
	public enum Explosion { none, exp1, exp2, exp3, exp4, smoke_03, skull, vulcano }

	public enum Scraps
	{
		none, w1_brick, w1_vase1, w1_vase2, w1_wheel, w2_box1, w2_box2, w2_stone,
		w3_barrel_blue, w3_barrel_green, w3_barrel_brown, w3_icicle, w3_snow,
		w4_coffin1, w4_coffin2, w4_coffin3, w4_stone,
		scrap1, scrap2, scrap3, scrap4, scrap5, scrap6, scrap7
	}

	public const int ObjectsPerKind = 10;
	/// <summary>How long an explosion stays out before it goes back to the pool.</summary>
	public const float ExplosionTime = 1f;

	private static readonly Dictionary<string, List<GameObject>> objects = new Dictionary<string, List<GameObject>>();
	private static Keeper keeper;

	private class Keeper : MonoBehaviour
	{
		public IEnumerator ReturnAfter(GameObject o, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			Return(o);
		}
	}

	public static void Init()
	{
		if (keeper != null)
		{
			return;
		}
		objects.Clear();
		keeper = new GameObject("_Pool").AddComponent<Keeper>();
		Object.DontDestroyOnLoad(keeper.gameObject);
		foreach (string kind in System.Enum.GetNames(typeof(Explosion)))
		{
			Fill(kind);
		}
		foreach (string kind in System.Enum.GetNames(typeof(Scraps)))
		{
			Fill(kind);
		}
	}

	private static void Fill(string kind)
	{
		List<GameObject> list = new List<GameObject>();
		GameObject prefab = kind == "none" ? null : Resources.Load("Pool/" + kind) as GameObject;
		for (int i = 0; prefab != null && i < ObjectsPerKind; i++)
		{
			GameObject o = (GameObject)Object.Instantiate(prefab);
			o.name = kind;
			o.transform.SetParent(keeper.transform);
			o.SetActive(false);
			list.Add(o);
		}
		objects[kind] = list;
	}

	/// <summary>A free object of the kind, placed and switched on; null when all are out.</summary>
	private static GameObject Take(string kind, Vector3 position, float seconds)
	{
		Init();
		GameObject o = objects[kind].Find(x => x != null && !x.activeSelf);
		if (o == null)
		{
			return null;
		}
		o.transform.position = position;
		o.transform.rotation = Quaternion.identity;
		o.SetActive(true);
		keeper.StartCoroutine(keeper.ReturnAfter(o, seconds));
		return o;
	}

	private static void Return(GameObject o)
	{
		if (o == null)
		{
			return;
		}
		o.SetActive(false);
		o.transform.SetParent(keeper.transform);
		Rigidbody2D body = o.GetComponent<Rigidbody2D>();
		if (body != null)
		{
			body.velocity = Vector2.zero;
		}
	}

	public static GameObject Animate(Explosion kind, Vector3 position)
	{
		GameObject o = Take(kind.ToString(), position, ExplosionTime);
		ParticleSystem particles = o == null ? null : o.GetComponent<ParticleSystem>();
		if (particles != null)
		{
			particles.Play();
		}
		return o;
	}

	/// <summary>An explosion that stays on the transform while it plays.</summary>
	public static GameObject Animate(Explosion kind, Transform target)
	{
		GameObject o = Animate(kind, target.position);
		if (o != null)
		{
			o.transform.SetParent(target);
		}
		return o;
	}

	public static GameObject Scrap(Scraps kind, Vector3 position)
	{
		return Scrap(kind, position, 0f, 0f, 0f, false, ExplosionTime);
	}

	/// <summary>
	/// Throws a scrap from position: angle in degrees from straight up, force as its starting speed,
	/// torque as its spin in degrees a second; with gravity it falls, and after lifetime seconds it
	/// goes back to the pool. Null when every scrap of the kind is out.
	/// </summary>
	public static GameObject Scrap(Scraps kind, Vector3 position, float angle, float force, float torque, bool gravity, float lifetime)
	{
		GameObject o = Take(kind.ToString(), position, lifetime);
		if (o == null)
		{
			return null;
		}
		Rigidbody2D body = o.GetComponent<Rigidbody2D>() ?? o.AddComponent<Rigidbody2D>();
		body.isKinematic = !gravity;
		body.velocity = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.up * force;
		keeper.StartCoroutine(Spin(o.transform, torque, lifetime));
		return o;
	}

	private static IEnumerator Spin(Transform t, float torque, float lifetime)
	{
		for (float left = lifetime; left > 0f && t.gameObject.activeSelf; left -= Time.deltaTime)
		{
			t.Rotate(0f, 0f, torque * Time.deltaTime);
			yield return null;
		}
	}

	/// <summary>A scrap with a puff of dust where it starts.</summary>
	public static GameObject ScrapDirt(Scraps kind, Vector3 position, float angle, float force, float torque, bool gravity, float lifetime)
	{
		Animate(Explosion.smoke_03, position);
		return Scrap(kind, position, angle, force, torque, gravity, lifetime);
	}
}
