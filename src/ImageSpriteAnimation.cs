/*
 * Plays Sprites on the Image's overrideSprite at FrameRate frames per second, either looping or
 * stopping on the last frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageSpriteAnimation : MonoBehaviour {
    public int FrameRate;
    public bool loop;
    public bool IgnoreTimeScale;

    public List<Sprite> Sprites = new List<Sprite>();
    bool play = true;

    #region Privates

    Image _img;
    Image img {
        get {
            if (_img == null) {
                _img = GetComponent<Image>();
            }
            return _img;
        }
    }

    #endregion

    void Update() {
        if (loop) {
            play = true;
        }

        if ((!IgnoreTimeScale && Time.timeScale == 0) || !play) {
            return;
        }

        if (Sprites.Count == 0) {
            Debug.LogError("Sprite list is empty!");
            return;
        }

        // The frame comes from time since startup, not since enable: at 2.5 s with FrameRate 10
        // and 8 sprites, 25 % 8 gives frame 1.
        int index = (int) (Time.realtimeSinceStartup * FrameRate);
        index %= Sprites.Count;

        img.overrideSprite = Sprites[index];

        // Once stopped, only setting loop restarts playback.
        if (index == Sprites.Count - 1 && !loop) {
            play = false;
        }
    }
}
