/*
 * Provides reusable skin parts for a car plus rendering helpers, all built on MonoBehaviour. The
 * part classes change 2D Toolkit sprites by replacing the trailing characters of their current
 * names, or by turning list renderers on and off. Rendering changes a whole car hierarchy at once:
 * ghosting it, setting its sorting layer and order, or swapping a sprite's numbered variant.
 */
using UnityEngine;


using System.Collections.Generic;



[System.Serializable]
public class NEWCar2DSkinerModuleBase : MonoBehaviour
{
	
	[System.Serializable]
	public class Body
	{

		public List <tk2dSprite> BodySprites = new List<tk2dSprite>();
		/// <summary>
		/// Shows a cumulative stack of layers. For example, bodytipe 2 enables sprites 0, 1 and 2.
		/// An index at or past the list count changes nothing, while a negative index hides them
		/// all.
		/// </summary>
		public  void SetSprite(int bodytipe)
		{
			if(BodySprites == null || bodytipe >= BodySprites.Count)
				return;
			for (int i = 0; i < BodySprites.Count; i++) 
			{
				BodySprites[i].GetComponent<Renderer>().enabled=false;
			}
			for (int i = 0; i <= bodytipe ; i++) 	
			{
				BodySprites[i].GetComponent<Renderer>().enabled=true;
			}


		}
		/// <summary>
		/// Sets the material color of each sprite's renderer, not the tk2dSprite color.
		/// </summary>
		public  void SetBodyColor(Color _color)
		{
			foreach(tk2dSprite st in BodySprites)
			   st.GetComponent<Renderer>().material.color =_color;
		}
		/// <summary>
		/// Because rate is a byte, "&lt;= 0" matches only 0. Damage digits use the same thresholds
		/// as the body in NEWCar2DSkinerModule.
		/// </summary>
		public void CheckBodyDetail(byte _bodyIndex, byte rate)
		{
			if (rate <= 0){
				// Destroy current element.
				if(_bodyIndex < BodySprites.Count && BodySprites != null && BodySprites[_bodyIndex] != null && BodySprites[_bodyIndex].gameObject != null)
					DestroyElement(BodySprites[_bodyIndex].gameObject);
				else
					Debug.Log("Car2DSkinerModule: The object Body["+_bodyIndex+"] has been destroyed but you are still trying to access it.");
				return;
			}
			
			if(_bodyIndex < BodySprites.Count && BodySprites != null && BodySprites[_bodyIndex] != null && BodySprites[_bodyIndex].gameObject != null)
			{
				BodySprites[_bodyIndex].SetSprite(BodySprites[_bodyIndex].CurrentSprite.name.Remove(BodySprites[_bodyIndex].CurrentSprite.name.Length-1)+GetDegreeDamage(rate));
			}
		}
		/// <summary>
		/// Unlike the body version in NEWCar2DSkinerModule, the Rigidbody2D goes on the part
		/// itself, and the new parent object has no physics.
		/// </summary>
		private void DestroyElement(GameObject destrobj)
		{
			if(destrobj.GetComponent<BoxCollider2D>()!=null)
				destrobj.GetComponent<BoxCollider2D>().enabled=false;
			GameObject DestroyedComp = new GameObject();
			DestroyedComp.name = "DestroyedComponent";
			DestroyedComp.transform.position =destrobj.gameObject.transform.position;

			destrobj.gameObject.AddComponent<Rigidbody2D>();
			destrobj.gameObject.transform.parent = DestroyedComp.transform;

		}
		private byte GetDegreeDamage(byte p)
		{
			if (p < 30)
				return 2;

			if (p < 60)
				return  1;
			
			return 0;
		}

	}
	
	[System.Serializable]

	public class Wheels:Car2DModuleBase
	{
		
		public List<tk2dSprite> WheelsSprites = new List<tk2dSprite>();
		/// <summary>
		/// Each wheel keeps its own name prefix and gets the same variant. For example, "wheel_0.0"
		/// with type 3 becomes "wheel_3.0".
		/// </summary>
		public void SetSprite(int wheelstype)
		{

			if(WheelsSprites == null)
				return;
			foreach(tk2dSprite st in WheelsSprites)

				st.SetSprite( st.CurrentSprite.name.Remove(st.CurrentSprite.name.Length-3)+wheelstype+".0");

		}
	}
	
	[System.Serializable]
	
	public class Turbo
	{
		
		public tk2dSprite TurboSprite;
		
		/// <summary>
		/// Replaces only the last character, so the variant must be a single digit to keep names
		/// the same length.
		/// </summary>
		public void SetSprite(int turbotype)
		{
			if( TurboSprite ==null)
				return;
			TurboSprite.SetSprite(TurboSprite.CurrentSprite.name.Remove(TurboSprite.CurrentSprite.name.Length-1)+turbotype);
			
		}
	}

	[System.Serializable]
	
	public class Engine
	{
		
		public tk2dSprite EngineSprite;
		
		public void SetSprite(int enginestype)
		{
			if( EngineSprite ==null)
				return;
			EngineSprite.SetSprite(EngineSprite.CurrentSprite.name.Remove(EngineSprite.CurrentSprite.name.Length-1)+enginestype);
			
		}
	}
	public class Rendering
	{
		/// <summary>
		/// Makes every sprite half-transparent white and moves it 20 back in sorting order, then
		/// turns off physics and collisions for the whole hierarchy.
		/// </summary>
		public void GhostAlpha(Transform BodyTransform)
		{
			if(BodyTransform == null)
				return;

			foreach(tk2dSprite sp in BodyTransform.GetComponentsInChildren<tk2dSprite>())
		    {
				sp.color= new Color(1,1,1,0.5f);
				sp.SortingOrder-=20;
			}
			// Unity's Destroy takes effect at the end of the frame, so the root body is still
			// found by the loop below and is also made kinematic.
			Destroy(BodyTransform.GetComponent<Rigidbody2D>());
			foreach(Rigidbody2D rb in BodyTransform.GetComponentsInChildren<Rigidbody2D>())
			{
				rb.isKinematic=true;
			}
			foreach ( Collider2D c2 in BodyTransform.GetComponentsInChildren<Collider2D>())
			{
				c2.enabled=false;
			}
		}
		public void SetSortingLayer(Transform BodyTransform,string sort)
		{
			foreach(Renderer rn in BodyTransform.gameObject.GetComponentsInChildren<Renderer>())
			{
				rn.sortingLayerName=sort;
			}
		}
		/// <summary>
		/// Adds an offset to the current sorting order rather than setting it, so repeated calls
		/// add up. Sliced sprites get the same offset in their own loop.
		/// </summary>
		public void SetLayerDepth(Transform BodyTransform,int sort)
		{
			foreach(tk2dSprite sp in BodyTransform.gameObject.GetComponentsInChildren<tk2dSprite>())
			{
				sp.SortingOrder+=sort;
			}
			foreach(tk2dSlicedSprite sp in BodyTransform.gameObject.GetComponentsInChildren<tk2dSlicedSprite>())
			{
				sp.SortingOrder+=sort;
			}
		}
		/// <summary>
		/// Swaps the last character to num only when that variant exists and differs from the
		/// current sprite. Otherwise nothing changes.
		/// </summary>
		public void ChangeDefoultSprite (tk2dSprite sprite,int num)
		{
			if(sprite.Collection.GetSpriteDefinition(sprite.CurrentSprite.name.Remove(sprite.CurrentSprite.name.Length-1)+num)==null)
				return;
			if(sprite.CurrentSprite.name==sprite.CurrentSprite.name.Remove(sprite.CurrentSprite.name.Length-1)+num)
				return;
			sprite.SetSprite(sprite.CurrentSprite.name.Remove(sprite.CurrentSprite.name.Length-1)+num);
		}
	}
}
