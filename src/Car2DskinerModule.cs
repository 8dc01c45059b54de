/*
 * Picks which sprite variant each part of a car shows, by rewriting the suffix of each tk2d
 * sprite's current name. Init is the entry point and passes one type index to each part. Body
 * damage, destruction and ghost rendering change the same sprites later, so the naming scheme is
 * shared by every part. Body, Wheels and Turbo sprites are changed in place. EngineSkin and Tuning
 * choose among several sprites by switching their renderers on and off.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Car2DSkinerModule : Car2DSkinerModuleBase
{
    public Wheels WheelSkin = new Wheels();
    public Turbo TurboSkin = new Turbo();
    public Rendering Render = new Rendering();

    public BodyNEW BodySkin = new BodyNEW();
    public EngineSkin engineSkin = new EngineSkin();
    public Tuning TuningSkin = new Tuning();
    public Paints PaintsSkin = new Paints();
    public Absorses AbsorsesSkin = new Absorses();
    public Rocket RocketSkin = new Rocket();

    /// <summary>
    /// The defaults leave the base variants in place. Passing null for TuningType skips tuning, and
    /// -1 for PaintType or color leaves paint or tint as they are. Body and the other parts are set
    /// before paint, because paint needs BodyType to pick its group.
    /// </summary>
    public void Init(int BodyType = 0, int WheelsType = 0, int TurboType = 0, int EngineType = 0, int AbsorsType = 0, int[] TuningType = null, int PaintType = -1, int color = -1){

        BodySkin.SetSprite(BodyType);
        WheelSkin.SetSprite(WheelsType);
        TurboSkin.SetSprite(TurboType);
        engineSkin.SetSprite(EngineType);
        AbsorsesSkin.SetSprite(AbsorsType);

        if(TuningType!=null)   
        TuningSkin.SetSprite(TuningType);

        if (PaintType != -1)
        {
            PaintsSkin.SetSprite(PaintType, BodyType);
        }
        if(color!=-1)
         BodySkin.SetBodyColor(color);
    }

    [System.Serializable]
    public class BodyNEW : Car2DModuleBase
    {
        public tk2dSprite BodySprites;

        public void SetSprite(int bodytipe)
        {
            if (BodySprites == null) return;
            // Drops the last three characters and appends the type plus ".0". For example,
            // "body_3.0" with type 1 becomes "body_1.0", which resets any damage digit to 0.
            BodySprites.SetSprite((BodySprites.CurrentSprite.name.Remove(BodySprites.CurrentSprite.name.Length - 3)) + bodytipe + ".0");
        }

        public void SetBodyColor(int _color)
        {
            
                // Values 0 to 7 pick one of eight preset RGB tints, and any other value leaves the
                // color unchanged.
                switch (_color)
                {
                    case 0:
                    // The float alpha (0..1) is scaled back to a byte so the current transparency
                    // is kept. For example, an alpha of 1 gives 255.
                    BodySprites.color = new Color32(255, 195, 0, (byte)(BodySprites.color.a * 255));
                        break;
                    case 1:
                    BodySprites.color = new Color32(255, 120, 35, (byte)(BodySprites.color.a * 255));
                        break;
                    case 2:
                    BodySprites.color = new Color32(110, 190, 0, (byte)(BodySprites.color.a * 255));
                        break;
                    case 3:
                    BodySprites.color = new Color32(87, 127, 221, (byte)(BodySprites.color.a * 255));
                        break;
                    case 4:
                    BodySprites.color = new Color32(251, 87, 162, (byte)(BodySprites.color.a * 255));
                        break;
                    case 5:
                    BodySprites.color = new Color32(100, 200, 255, (byte)(BodySprites.color.a * 255));
                        break;
                    case 6:
                    BodySprites.color = new Color32(255, 214, 139, (byte)(BodySprites.color.a * 255));
                        break;
                    case 7:
                    BodySprites.color = new Color32(103, 103, 103, (byte)(BodySprites.color.a * 255));
                        break;

                }
            
        }

        /// <summary>
        /// Puts a damage digit in place of the last character of the body sprite and every child
        /// sprite. For example, rate 45 turns "body_1.0" into "body_1.1".
        /// </summary>
        public void CheckBodyDetail(float rate)
        {
            if (BodySprites != null && BodySprites != null && BodySprites.gameObject != null)
            {
                BodySprites.SetSprite((BodySprites.CurrentSprite.name.Remove(BodySprites.CurrentSprite.name.Length - 1)) + GetDegreeDamage(rate));
                tk2dSprite[] spr = BodySprites.gameObject.GetComponentsInChildren<tk2dSprite>();
                foreach (tk2dSprite item in spr)
                {
                    item.SetSprite((item.CurrentSprite.name.Remove(item.CurrentSprite.name.Length - 1)) + GetDegreeDamage(rate));
                }
            }
        }

        /// <summary>
        /// A rate of zero or below destroys the body, and any positive rate only changes the damage
        /// sprites.
        /// </summary>
        public void CheckBodyDetail(byte _bodyIndex, float rate)
        {
            if (rate <= 0)
            {
                if (BodySprites != null && BodySprites != null && BodySprites.gameObject != null)
                {
                    DestroyElement(BodySprites.gameObject);
                }
                else
                {
                    Debug.Log("Car2DSkinerModule: The object Body[" + _bodyIndex + "] has been destroyed but you are still trying to access it.");
                }
            }
            else
            {
                CheckBodyDetail(rate);
            }
        }

        /// <summary>
        /// Moves the body to the "DeadCar" layer, disables its collider and greys it. It then puts
        /// the body under a new object at the same spot, which gets a heavy Rigidbody2D and a
        /// DisableOnInvisible component.
        /// </summary>
        void DestroyElement(GameObject destrobj)
        {
            destrobj.layer = LayerMask.NameToLayer("DeadCar");

            if (destrobj.GetComponent<Collider2D>() != null)
            {
                destrobj.GetComponent<Collider2D>().enabled = false;  
            }

            BodySprites.color = new Color32(100, 100, 100, 255);
            GameObject DestroyedComp = new GameObject();
            DestroyedComp.name = "DestroyedComponent";
            DestroyedComp.transform.position = destrobj.gameObject.transform.position;
            // Setting parent keeps the world position, so the body does not jump when it is
            // reparented.
            destrobj.gameObject.transform.parent = DestroyedComp.transform;

            var rb = DestroyedComp.AddComponent<Rigidbody2D>();
            rb.mass = 10000;

            DestroyedComp.AddComponent<DisableOnInvisible>();
        }

        /// <summary>
        /// Below 30 gives 2, from 30 up to just below 60 gives 1, and 60 or more gives 0. For
        /// example, 29.9 gives 2 and 60 gives 0.
        /// </summary>
        byte GetDegreeDamage(float p)
        {
            if (p < 30)
                return 2;
            else if (p < 60)
                return 1;
            else return 0;
        }
    }

    [System.Serializable]
    public class EngineSkin {
        public List<tk2dSprite> EngineSprites = new List<tk2dSprite>();

        /// <summary>
        /// Hides every engine sprite and then shows only the one at EngineType. An index that is
        /// out of range leaves all of them hidden.
        /// </summary>
        public void SetSprite(int EngineType) {
            for (int i = 0; i < EngineSprites.Count; i++) {
                EngineSprites[i].GetComponent<Renderer>().enabled = false;
            }

            if (EngineType >= 0 && EngineType < EngineSprites.Count) {
                EngineSprites[EngineType].GetComponent<Renderer>().enabled = true;
            }
        }
    }

    [System.Serializable]
    public class Tuning
    {
        public List<tk2dSprite> TuningSprites = new List<tk2dSprite>();

        /// <summary>
        /// Hides all tuning sprites, then shows and renames the sprite at each position whose entry
        /// is zero or more. Entries are cast to byte before renaming.
        /// </summary>
        public void SetSprite(int[] Tuningtipe)
        {
            if (TuningSprites == null) return;
            for (int i = 0; i < TuningSprites.Count; i++)
            {
                TuningSprites[i].GetComponent<Renderer>().enabled = false;
            }
            for (int i = 0; i < Tuningtipe.Length; i++)
            {
                if (Tuningtipe[i] >= 0 )
                {
                    TuningSprites[i].GetComponent<Renderer>().enabled = true;
                    // A negative entry keeps that slot hidden.
                    CheckBodyDetail((byte)i, (byte)Tuningtipe[i]);
                }
            }
        }

        void CheckBodyDetail(byte _TuningIndex, byte _newTuningIndex)
        {
            if (_TuningIndex < TuningSprites.Count && TuningSprites != null && TuningSprites[_TuningIndex] != null && TuningSprites[_TuningIndex].gameObject != null)
            {
                // After the three-character cut, the slot index, the new index and 0 are appended
                // as text. For example, slot 1 with value 2 on "tune_0.0" gives "tune_120".
                TuningSprites[_TuningIndex].SetSprite((TuningSprites[_TuningIndex].CurrentSprite.name.Remove(TuningSprites[_TuningIndex].CurrentSprite.name.Length - 3)) + _TuningIndex+_newTuningIndex+0);
                if (TuningSprites[_TuningIndex].GetComponent<Collider2D>() != null)
                {
                    // The collider is enabled only at full alpha, so a ghost car at 0.5 alpha
                    // stays without collisions.
                    if (TuningSprites[_TuningIndex].color.a == 1)
                    {
                        TuningSprites[_TuningIndex].GetComponent<Collider2D>().enabled = true;
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class Paints {
        public tk2dSprite PaintsSprites;

        /// <summary>
        /// Maps body types to paint groups: 0 and 1 stay as they are, 2 to 4 become 1, and 5 or
        /// more become 2. Paintstipe is clamped to 0..3.
        /// </summary>
        public void SetSprite(int Paintstipe,int bodytype) {
            if (bodytype > 1 && bodytype < 5) {
                bodytype = 1;
            } else if (bodytype >= 5) {
                bodytype = 2;
            }
            if (PaintsSprites == null) {
                return;
            }
            Paintstipe = Mathf.Clamp(Paintstipe, 0, 3);

            PaintsSprites.GetComponent<Renderer>().enabled = true;
            // Cuts the last five characters and builds "group.paint.0". For example, body 3 with
            // paint 2 gives "...1.2.0". If that sprite definition does not exist in the
            // collection, group 0 is used instead.
            if (PaintsSprites.Collection.GetSpriteDefinition((PaintsSprites.CurrentSprite.name.Remove(PaintsSprites.CurrentSprite.name.Length - 5)) + bodytype + "." + Paintstipe + ".0") != null)
            {
                PaintsSprites.SetSprite((PaintsSprites.CurrentSprite.name.Remove(PaintsSprites.CurrentSprite.name.Length - 5)) + bodytype + "." + Paintstipe + ".0");
            }
            else {
                PaintsSprites.SetSprite((PaintsSprites.CurrentSprite.name.Remove(PaintsSprites.CurrentSprite.name.Length - 5)) + "0." + Paintstipe + ".0");
            }
        }
    }

    [System.Serializable]
    public class Absorses {
        public tk2dSprite AbsorsesSprites;

        public void SetSprite(int Absorsestype) {
            if (AbsorsesSprites == null) return;
            // The last character is the absorber type, so types 0 to 9 keep the name length
            // unchanged.
            AbsorsesSprites.SetSprite((AbsorsesSprites.CurrentSprite.name.Remove(AbsorsesSprites.CurrentSprite.name.Length - 1)) + Absorsestype);
        }
    }

    public class Rocket {
        /// <summary>
        /// Takes a full sprite name and a sprite that the caller passes in, rather than building a
        /// name from a suffix.
        /// </summary>
        public void SetSprite(string RocketName, tk2dSprite RocketSprite) {
            if (RocketSprite == null) return;
            RocketSprite.SetSprite(RocketName);
        }
    }
}

[System.Serializable]
public class Car2DSkinerModuleBase
{
    [System.Serializable]
    public class Body
    {
        public List<tk2dSprite> BodySprites;

        /// <summary>
        /// Shows sprites cumulatively, from 0 up to bodytipe. For example, 2 shows the first three.
        /// It returns unchanged if bodytipe is at or beyond the count, and a negative value hides
        /// them all.
        /// </summary>
        public void SetSprite(int bodytipe)
        {
            if (BodySprites == null || bodytipe >= BodySprites.Count) return;

            for (int i = 0; i < BodySprites.Count; i++)
            {
                BodySprites[i].GetComponent<Renderer>().enabled = false;
            }
            for (int i = 0; i <= bodytipe; i++)
            {
                BodySprites[i].GetComponent<Renderer>().enabled = true;
            }
        }

        public void SetBodyColor(Color _color)
        {
            foreach (tk2dSprite item in BodySprites)
            {
                // Reading material gives each renderer its own material instance, so the tint does
                // not change other objects that share the material.
                item.GetComponent<Renderer>().material.color = _color;
            }
        }

        /// <summary>
        /// A rate of 0 destroys the sprite at _bodyIndex, and any other rate swaps its last
        /// character for the damage digit.
        /// </summary>
        public void CheckBodyDetail(byte _bodyIndex, byte rate)
        {
            if (rate <= 0)
            {
                if (_bodyIndex < BodySprites.Count && BodySprites != null && BodySprites[_bodyIndex] != null && BodySprites[_bodyIndex].gameObject != null)
                {
                    DestroyElement(BodySprites[_bodyIndex].gameObject);
                }
                else
                {
                    Debug.Log("Car2DSkinerModule: The object Body[" + _bodyIndex + "] has been destroyed but you are still trying to access it.");
                }
            }
            else
            {
                if (_bodyIndex < BodySprites.Count && BodySprites != null && BodySprites[_bodyIndex] != null && BodySprites[_bodyIndex].gameObject != null)
                {
                    BodySprites[_bodyIndex].SetSprite((BodySprites[_bodyIndex].CurrentSprite.name.Remove(BodySprites[_bodyIndex].CurrentSprite.name.Length - 1)) + GetDegreeDamage(rate));
                }
            }
        }

        /// <summary>
        /// Unlike the BodyNEW version, this adds the Rigidbody2D to the object itself and not to
        /// its new parent, and it does not change the layer or tint.
        /// </summary>
        void DestroyElement(GameObject destrobj)
        {
            if (destrobj.GetComponent<BoxCollider2D>() != null)
            {
                destrobj.GetComponent<BoxCollider2D>().enabled = false;
            }
            GameObject DestroyedComp = new GameObject();
            DestroyedComp.name = "DestroyedComponent";
            DestroyedComp.transform.position = destrobj.gameObject.transform.position;
            destrobj.gameObject.AddComponent<Rigidbody2D>();
            destrobj.gameObject.transform.parent = DestroyedComp.transform;
        }

        byte GetDegreeDamage(byte p)
        {
            if (p < 30)
                return 2;
            else if (p < 60)
                return 1;
            else return 0;
        }
    }

    [System.Serializable]
    public class Wheels : Car2DModuleBase
    {


        public List<tk2dSprite> WheelsSprites;

        public void SetSprite(int wheelstype)
        {
            if (WheelsSprites == null) return;
            foreach (tk2dSprite item in WheelsSprites)
            {
                // Every wheel gets the same type, written in the type-plus-".0" suffix form.
                item.SetSprite((item.CurrentSprite.name.Remove(item.CurrentSprite.name.Length - 3)) + wheelstype + ".0");
            }
        }

    }

    [System.Serializable]
    public class Turbo
    {
        public tk2dSprite TurboSprite;

        public void SetSprite(int turbotype)
        {
            if (TurboSprite == null) return;
             // The last character is the turbo type.
             TurboSprite.SetSprite((TurboSprite.CurrentSprite.name.Remove(TurboSprite.CurrentSprite.name.Length - 1)) + turbotype);
        }
    }

    [System.Serializable]
    public class Engine
    {
        public tk2dSprite EngineSprite;

        public void SetSprite(int enginestype)
        {
            if (EngineSprite == null) return;
            EngineSprite.SetSprite((EngineSprite.CurrentSprite.name.Remove(EngineSprite.CurrentSprite.name.Length - 1)) + enginestype);
        }
    }

    public class Rendering
    {
        /// <summary>
        /// Makes every child sprite half-transparent white and lowers its sorting order by 20. It
        /// also makes every Rigidbody2D kinematic and disables every collider, so the ghost is
        /// drawn but takes no part in physics.
        /// </summary>
        public void GhostAlpha(Transform BodyTransform)
        {
            if (BodyTransform == null) return;
            tk2dSprite[] spr = BodyTransform.GetComponentsInChildren<tk2dSprite>();
            foreach (tk2dSprite item in spr)
            {
                item.color = new Color(1, 1, 1, 0.5f);
                item.SortingOrder -= 20;
            }
            Rigidbody2D[] rb = BodyTransform.GetComponentsInChildren<Rigidbody2D>();
            foreach (Rigidbody2D item in rb)
            {
                item.isKinematic = true;
            }
            Collider2D[] col = BodyTransform.GetComponentsInChildren<Collider2D>();
            foreach (Collider2D item in col)
            {
                item.enabled = false;
            }
        }
        /// <summary>
        /// Sets the sorting layer on every renderer under the transform, including renderers that
        /// are not sprites.
        /// </summary>
        public void SetSortingLayer(Transform BodyTransform, string sort)
        {
            Renderer[] renderers = BodyTransform.gameObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer item in renderers)
            {
                item.sortingLayerName = sort;
            }
        }
        /// <summary>
        /// Adds an offset to the sorting order of normal and sliced sprites. A negative value moves
        /// them back.
        /// </summary>
        public void SetLayerDepth(Transform BodyTransform, int sort)
        {
            tk2dSprite[] spr = BodyTransform.gameObject.GetComponentsInChildren<tk2dSprite>();
            foreach (tk2dSprite item in spr)
            {
                item.SortingOrder += sort;
            }

            tk2dSlicedSprite[] slspr = BodyTransform.gameObject.GetComponentsInChildren<tk2dSlicedSprite>();
            foreach (tk2dSlicedSprite item in slspr)
            {
                item.SortingOrder += sort;
            }
        }

        /// <summary>
        /// Sets the last character of the name to num, but only when that sprite definition exists
        /// and differs from the current name. Otherwise the sprite stays as it is.
        /// </summary>
        public void ChangeDefoultSprite(tk2dSprite sprite, int num)
        {
            if (sprite.Collection.GetSpriteDefinition((sprite.CurrentSprite.name.Remove(sprite.CurrentSprite.name.Length - 1)) + num) == null) {
                return;
            } 
            if (sprite.CurrentSprite.name == (sprite.CurrentSprite.name.Remove(sprite.CurrentSprite.name.Length - 1)) + num) {
                return;
            }
            sprite.SetSprite((sprite.CurrentSprite.name.Remove(sprite.CurrentSprite.name.Length - 1)) + num);

        }
    }
}
