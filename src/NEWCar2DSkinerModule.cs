/*
 * Sets up a 2D Toolkit car from numeric part choices. Most parts keep their current sprite name,
 * cut off a fixed number of trailing characters, and append the chosen index, so each sprite
 * collection must follow that naming. Other parts pick one sprite from a list to show and hide the
 * rest. Init is the entry point and calls each nested part class once. The body can also switch to
 * damaged variants by health and, when health reaches zero, be moved under a new heavy physics
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class NEWCar2DSkinerModule : NEWCar2DSkinerModuleBase
{
	//Elements
	public NEWCar2DSkinerModuleBase.Wheels WheelSkin = new NEWCar2DSkinerModuleBase.Wheels();
	public NEWCar2DSkinerModuleBase.Turbo TurboSkin = new NEWCar2DSkinerModuleBase.Turbo();
	public NEWCar2DSkinerModuleBase.Rendering Render = new NEWCar2DSkinerModuleBase.Rendering();
	public NEWCar2DSkinerModule.BodyNEW BodySkin = new NEWCar2DSkinerModule.BodyNEW();
	public NEWCar2DSkinerModule.EngineSkin engineSkin = new NEWCar2DSkinerModule.EngineSkin();
	public NEWCar2DSkinerModule.Tuning TuningSkin = new NEWCar2DSkinerModule.Tuning();
	public NEWCar2DSkinerModule.Paints PaintsSkin = new NEWCar2DSkinerModule.Paints();
	public NEWCar2DSkinerModule.Absorses AbsorsesSkin = new NEWCar2DSkinerModule.Absorses();
	public NEWCar2DSkinerModule.Rocket RocketSkin = new NEWCar2DSkinerModule.Rocket();

	/// <summary>
	/// Defaults of 0 pick the first variant of each part. A value of -1 for weapon, paint or color
	/// leaves that part as it is, and tuning is skipped when the array is null.
	/// </summary>
	public void Init(int BodyType = 0, int WheelsType = 0, int TurboType = 0, int EngineType = 0, int AbsorsType = 0, int[] TuningType = null, int PaintType = -1, int color = -1, int weapon = -1)
	{
		BodySkin.SetSprite(BodyType);
		WheelSkin.SetSprite(WheelsType);
		TurboSkin.SetSprite(TurboType);
		engineSkin.SetSprite(EngineType);
		AbsorsesSkin.SetSprite(AbsorsType);
		if(weapon != -1)
			RocketSkin.SetSpriteWeapon(weapon);
		// Tuning.SetSprite reads Tuningtipe.Length, so the array must not be null when it is
		// called.
		if(TuningType != null && TuningSkin.TuningSprites.Count > 0)
			TuningSkin.SetSprite(TuningType);
		// The paint sprite is chosen per body group, so it uses the same BodyType that was given
		// to the body above.
		if(PaintType != -1)
			PaintsSkin.SetSprite(PaintType, BodyType);
		// Color goes last and keeps the body's current alpha.
		BodySkin.SetBodyColor(color);
	}

	[System.Serializable]
	public class BodyNEW
	{
		public  tk2dSprite BodySprites;
		
		
		
		/// <summary>
		/// The name is assumed to end in a one-digit variant plus ".0". For example, "body_1.0"
		/// with bodytipe 2 becomes "body_2.0".
		/// </summary>
		public  void SetSprite(int bodytipe)
		{
			if(BodySprites == null)
				return;
			
			BodySprites.SetSprite(BodySprites.CurrentSprite.name.Remove(BodySprites.CurrentSprite.name.Length-3)+bodytipe+".0");
		}
		public  void SetBodyColor(int _color)
		{
			if(BodySprites == null)
				return;
			// Each case sets a fixed RGB preset and keeps the current alpha by scaling it back to
			// 0–255. A value of -1 or any unlisted value leaves the color as it is.
			switch(_color)
			{
			case -1:
				BodySprites.color=BodySprites.color;
				break;
			case 0:
				BodySprites.color = new Color32(255, 195, 0, (byte)(BodySprites.color.a*255));
				break;
			case 1:
				BodySprites.color = new Color32(255, 120, 35, (byte)(BodySprites.color.a*255));
				break;	
			case 2:
				BodySprites.color = new Color32(110, 190, 0, (byte)(BodySprites.color.a*255));
				break;
			case 3:
				BodySprites.color = new Color32(87, 127, 221, (byte)(BodySprites.color.a*255));
				break;
			case 4:
				BodySprites.color = new Color32(251, 87, 162, (byte)(BodySprites.color.a*255));
				break;
			case 5:
				BodySprites.color = new Color32(100, 200, 255, (byte)(BodySprites.color.a*255));
				break;
			case 6:
				BodySprites.color = new Color32(255, 214, 139, (byte)(BodySprites.color.a*255));
				break;
			case 7:
				BodySprites.color = new Color32(103, 103, 103, (byte)(BodySprites.color.a*255));
				break;

			}
		}
		/// <summary>
		/// The last character of the name is replaced by the damage digit from GetDegreeDamage. For
		/// example, rate 45 turns "body_1.0" into "body_1.1". The switch happens only if the body's
		/// own variant exists in the collection. Child sprites are renamed the same way without
		/// that check.
		/// </summary>
		public void CheckBodyDetail(float rate)
		{
			
			if(BodySprites != null && BodySprites != null && BodySprites.gameObject != null)
			{
				if(BodySprites.Collection.GetSpriteDefinition(BodySprites.CurrentSprite.name.Remove(BodySprites.CurrentSprite.name.Length-1)+GetDegreeDamage(rate))==null)
					return;

				BodySprites.SetSprite(BodySprites.CurrentSprite.name.Remove(BodySprites.CurrentSprite.name.Length-1)+GetDegreeDamage(rate));
				// GetComponentsInChildren also returns the body sprite itself. Its name already
				// ends in the new digit, so replacing that digit again changes nothing.
				foreach(tk2dSprite sp in BodySprites.gameObject.GetComponentsInChildren<tk2dSprite>())
				{
					sp.SetSprite(sp.CurrentSprite.name.Remove(sp.CurrentSprite.name.Length-1)+GetDegreeDamage(rate));
				}

			}
		}
		/// <summary>
		/// _bodyIndex is used only in the log message. A rate above zero goes on to the
		/// damage-variant swap.
		/// </summary>
		public void CheckBodyDetail(byte _bodyIndex, float rate)
		{
			if (rate <= 0){
				// Destroy current element.
				if(BodySprites != null && BodySprites != null && BodySprites.gameObject != null)
				{
					// The body is detached only when the race manager's TakeRevive flag is set.
					// Otherwise a dead body stays in place.
					if(RaceManager.instance.TakeRevive)
						DestroyElement(BodySprites.gameObject);
				}
				else
					Debug.Log("Car2DSkinerModule: The object Body[" + _bodyIndex + "] has been destroyed but you are still trying to access it.");
				return;
			}
			
			CheckBodyDetail(rate);
		}
		
		private void DestroyElement(GameObject destrobj)
		{
// Moving the part to the "DeadCar" layer, and adding a box collider when it has no 2D collider,
// lets the detached part keep colliding under the layer rules for dead cars.
destrobj.layer = LayerMask.NameToLayer("DeadCar");

if(destrobj.GetComponent<Collider2D>() == null)
	destrobj.AddComponent<BoxCollider2D>();
			BodySprites.color = new Color32(100, 100, 100, 255);
			
			//Get back to grey state any texture
			
			GameObject DestroyedComp = new GameObject();
			DestroyedComp.name = "DestroyedComponent";
			DestroyedComp.transform.position =destrobj.gameObject.transform.position;
			destrobj.gameObject.transform.parent = DestroyedComp.transform;
			Rigidbody2D rb = DestroyedComp.AddComponent<Rigidbody2D>();
			
			rb.mass=10000;
		}
		
		/// <summary>
		/// Health below 30 gives 2 (heaviest damage), 30 to under 60 gives 1, and 60 or more gives
		/// 0 (intact).
		/// </summary>
		private byte GetDegreeDamage(float p)
		{
			if (p < 30)
				return 2;
			
			if (p < 60)
				return  1;
			
			return 0;



		}
	}
	[System.Serializable]
	public class EngineSkin
	{
		public List<tk2dSprite> EngineSprites = new List<tk2dSprite>();
		
		/// <summary>
		/// Every engine renderer is hidden first, then at most one is shown. An index out of range,
		/// such as -1, leaves all of them hidden.
		/// </summary>
		public void SetSprite(int EngineType)
		{
			for(int i=0;i<EngineSprites.Count;i++)
			{
				EngineSprites[i].GetComponent<Renderer>().enabled=false; 
			}
			if( EngineType >= 0 && EngineType < EngineSprites.Count)
				EngineSprites[EngineType].GetComponent<Renderer>().enabled=true;
			
		}
	}
	[System.Serializable]
	public class Tuning
	{
		public List<tk2dSprite> TuningSprites = new List<tk2dSprite>();
		/// <summary>
		/// Slots are matched to the array by position. Slot i is shown only if the array has an
		/// entry at i and that entry is 0 or more. Extra entries in the array are ignored, and
		/// slots past its length stay hidden.
		/// </summary>
		public void SetSprite(int[] Tuningtipe)
		{
			
			if(TuningSprites == null)
				return;
			for(int i=0;i<TuningSprites.Count;i++)
			{
				TuningSprites[i].GetComponent<Renderer>().enabled=false; 
			}
			for(int i=0;i<Tuningtipe.Length;i++)
			{
				if(Tuningtipe[i]>=0&&TuningSprites.Count>i)
				{
					TuningSprites[i].GetComponent<Renderer>().enabled=true;
					CheckBodyDetail((byte)i,(byte)Tuningtipe[i]);
				}
			}
			
		}
		
		
		/// <summary>
		/// The last three characters are replaced by the slot index, the chosen value and "0". For
		/// example, slot 1 with value 2 turns "tune_x00" into "tune_x120". The collider is
		/// re-enabled only when the sprite's alpha is exactly 1.
		/// </summary>
		private void CheckBodyDetail(byte _TuningIndex,byte _newTuningIndex)
		{
			if (_TuningIndex < TuningSprites.Count && TuningSprites != null && TuningSprites[_TuningIndex] != null && TuningSprites[_TuningIndex].gameObject != null)
			{
				
				TuningSprites[_TuningIndex].SetSprite(TuningSprites[_TuningIndex].CurrentSprite.name.Remove(TuningSprites[_TuningIndex].CurrentSprite.name.Length-3)
			                                       +(_TuningIndex)+(_newTuningIndex)+0);
					if (TuningSprites[_TuningIndex].GetComponent<Collider2D>() != null)
					{
						if(TuningSprites[_TuningIndex].color.a==1)
							
						TuningSprites[_TuningIndex].GetComponent<Collider2D>().enabled = true;
					}
				
			}
		}
		
		
	}
	
	[System.Serializable]
	public class Paints
	{
		public  tk2dSprite PaintsSprites;
		
		
		
		/// <summary>
		/// Body types 2–4 map to paint group 1 and 5 or more map to group 2. Types 0 and 1 keep
		/// their own value.
		/// </summary>
		public  void SetSprite(int Paintstipe,int bodytype)
		{
			if(bodytype>1&&bodytype<5)
				bodytype=1;
			else if(bodytype>=5)
				bodytype=2;
			if(PaintsSprites == null)
				return;
			// Paint is clamped to 0–3. If the collection has no variant for this body group, group
			// 0 is used with the same paint.
			Paintstipe=Mathf.Clamp(Paintstipe,0,3);
			PaintsSprites.GetComponent<Renderer>().enabled=true;
			if(PaintsSprites.Collection.GetSpriteDefinition(PaintsSprites.CurrentSprite.name.Remove(PaintsSprites.CurrentSprite.name.Length-5)+bodytype+"."+Paintstipe+".0")!=null)
				PaintsSprites.SetSprite(PaintsSprites.CurrentSprite.name.Remove(PaintsSprites.CurrentSprite.name.Length-5)+bodytype+"."+Paintstipe+".0");
			else
				PaintsSprites.SetSprite(PaintsSprites.CurrentSprite.name.Remove(PaintsSprites.CurrentSprite.name.Length-5)+"0."+Paintstipe+".0");
			
		}
	}
	[System.Serializable]
	public class Absorses
	{
		public  tk2dSprite AbsorsesSprites;
		
		
		public  void SetSprite(int Absorsestype)
		{
			if(AbsorsesSprites == null)
				return;
			
			AbsorsesSprites.SetSprite(AbsorsesSprites.CurrentSprite.name.Remove(AbsorsesSprites.CurrentSprite.name.Length-1)+Absorsestype);
		}
	}
	[System.Serializable]
	public class Rocket
	{
		public tk2dSprite WeaponSprite;

		/// <summary>
		/// Sets any given sprite to a full name, with no suffix rewriting.
		/// </summary>
		public void SetSprite(string RocketName, tk2dSprite RocketSprite)
		{
			
			if(RocketSprite == null)
				return;
			RocketSprite.SetSprite (RocketName); 
		}
		public void SetSpriteWeapon(int RocketType)
		{
			if(WeaponSprite == null)
				return;
			
			// Init skips its default of -1, which would give a name ending in "-1".
			WeaponSprite.SetSprite(WeaponSprite.CurrentSprite.name.Remove(WeaponSprite.CurrentSprite.name.Length-1)+RocketType);
		}
	}
}
