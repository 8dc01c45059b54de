/*
 * Moves a crosshair image to the screen point sent by the weapon module's TargetEvent and hides
 * the image when that point is the zero vector. While a target is shown, each event also nudges
 * the crosshair along a small bouncing offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class Target: MonoBehaviour
{

    public Camera MyCam;

    private Image sprit;
    private Vector3 buf;
    float offsetX,offsetY;
    /// <summary>
    /// Per-call steps of the wobble offset on each axis; their signs flip at the edges.
    /// </summary>
    float d = 0.0012f, r = 0.0016f;
    float max = 0.06f;
    void Start()
    {
        Car2DWeaponModuleBase.TargetEvent += TargetDirect;
        if (this != null)
        {
            sprit = gameObject.GetComponent<Image>();
        }
    }

    /// <summary>
    /// Unsubscribing keeps the static event from calling a destroyed component.
    /// </summary>
    void OnDestroy()
    {
        Car2DWeaponModuleBase.TargetEvent -= TargetDirect;
    }

    void TargetDirect(Vector2 trans)
    {
        if (sprit == null)
            return;

        if (trans != default(Vector2))
        {
            sprit.enabled = true;
            // Aims 15 pixels below the reported screen point before converting it to world space.
            buf = MyCam.ScreenToWorldPoint(trans - new Vector2(0, 15));
            transform.position = buf;

            Anim();
        }
        else
        {
            sprit.enabled = false;
        }
    }
    
    /// <summary>
    /// Offsets grow by d and r on each call and reverse once they pass ±max, so X turns back after
    /// about fifty calls at 0.0012 per step.
    /// </summary>
    void Anim()
    {
            transform.position = buf+ new Vector3(offsetX , offsetY,0);
            offsetX += d;
            offsetY += r;
            if (offsetX > max || offsetX < -max) d = -d;
            if (offsetY > max || offsetY < -max) r = -r;
    }

}
