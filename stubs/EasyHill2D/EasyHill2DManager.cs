// Plain stand-in for the Easy Hill 2D terrain plug-in (written from the game's calls, not its
// maker's code): a row of terrain segments, each a child object holding the solid spans of its
// column. A circle cuts those spans; segments outside the camera's view are switched off.
using System.Collections.Generic;
using UnityEngine;

public class Hill2DNode : MonoBehaviour
{
	public float left, width;
	/// <summary>Solid spans of the column, each from x (bottom) to y (top).</summary>
	public List<Vector2> solid = new List<Vector2>();

	public float right
	{
		get { return left + width; }
	}

	public bool IsSolidAt(float y)
	{
		return solid.Exists(s => y >= s.x && y <= s.y);
	}

	internal void Cut(float bottom, float top)
	{
		List<Vector2> left = new List<Vector2>();
		foreach (Vector2 s in solid)
		{
			if (s.y <= bottom || s.x >= top)
			{
				left.Add(s);
				continue;
			}
			if (s.x < bottom) left.Add(new Vector2(s.x, bottom));
			if (s.y > top) left.Add(new Vector2(top, s.y));
		}
		solid = left;
	}
}

/// <summary>The scene's terrain: one segment of segmentWidth for each entry of heights, from startX, solid from bottom up to its height.</summary>
public class EasyHill2DManager : MonoBehaviour
{
	public float startX;
	public float segmentWidth = 1f;
	public float bottom = -10f;
	public float[] heights = new float[0];

	static EasyHill2DManager instance;
	List<Hill2DNode> nodes;
	Camera view;

	public static EasyHill2DManager Instance()
	{
		if (instance == null) instance = FindObjectOfType<EasyHill2DManager>();
		return instance;
	}

	public List<Hill2DNode> getAllHill2DNodes()
	{
		if (nodes != null) return nodes;
		nodes = new List<Hill2DNode>();
		for (int i = 0; i < heights.Length; i++)
		{
			Hill2DNode node = new GameObject("segment" + i).AddComponent<Hill2DNode>();
			node.transform.SetParent(transform);
			node.left = startX + i * segmentWidth;
			node.width = segmentWidth;
			node.solid.Add(new Vector2(bottom, heights[i]));
			nodes.Add(node);
		}
		return nodes;
	}

	public float getMinX()
	{
		return startX;
	}

	public float getMaxX()
	{
		return startX + heights.Length * segmentWidth;
	}

	public void InitCulling()
	{
		view = Camera.main;
		CullSegments();
	}

	public void CullSegments()
	{
		if (view == null) return;
		float half = view.orthographicSize * view.aspect, x = view.transform.position.x;
		foreach (Hill2DNode node in getAllHill2DNodes())
			node.gameObject.SetActive(node.right >= x - half && node.left <= x + half);
	}

	/// <summary>Removes a circle from the terrain, sampling each segment's column every step units.</summary>
	public void DestructSegmentCircle(float x, float y, float radius, float step)
	{
		foreach (Hill2DNode node in getAllHill2DNodes())
		{
			float reach = -1f;
			for (float sx = node.left; sx <= node.right + 1e-4f; sx += Mathf.Max(step, 1e-3f))
				reach = Mathf.Max(reach, radius * radius - (sx - x) * (sx - x));
			if (reach <= 0f) continue;
			float half = Mathf.Sqrt(reach);
			node.Cut(y - half, y + half);
		}
	}
}
