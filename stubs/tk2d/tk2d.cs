// Plain stand-in for the 2D Toolkit plug-in (written from the game's calls, not its maker's code):
// sprites that show one named definition of their collection.
using System.Linq;
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

/// <summary>The sprite definitions of one atlas, listed by the host as the art would give them.</summary>
public class tk2dSpriteCollectionData : Object
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	public tk2dSpriteCollectionData(params string[] names)
	{
		spriteDefinitions = names.Select(n => new tk2dSpriteDefinition { name = n }).ToArray();
	}

	/// <summary>The definition with that name, or null when the collection has none.</summary>
	public tk2dSpriteDefinition GetSpriteDefinition(string name)
	{
		return spriteDefinitions.FirstOrDefault(d => d.name == name);
	}
}

[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public Color color = Color.white;
	public int SortingOrder;
	public tk2dSpriteDefinition CurrentSprite;

	/// <summary>Shows the named definition; an unknown name is logged and changes nothing.</summary>
	public bool SetSprite(string name)
	{
		tk2dSpriteDefinition d = Collection == null ? null : Collection.GetSpriteDefinition(name);
		if (d == null)
		{
			Debug.LogError("SetSprite - Sprite not found in collection: " + name);
			return false;
		}
		CurrentSprite = d;
		return true;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
}
