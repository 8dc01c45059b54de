/*
 * Animates a RawImage into the next source texture by copying pixels in strips, one strip per
 * fixed update, with Apply after each strip. Every transition coroutine advances the shared
 * currentImage cyclically before copying, so starting at -1 selects index 0 first. Start runs
 * Diagonalic, which paints the texture field from a random corner that GetXPos and GetYPos map its
 * coordinates to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class testImages : MonoBehaviour {
    public enum AnimType { BottomLeft, BottomRight, TopLeft, TopRight };
    public RawImage image;
    /// <summary>
    /// Start reads textures[0] for the canvas size, so the array must not be empty.
    /// </summary>
    public Texture2D[] textures;
    Texture2D texture;
    int currentImage = -1;
    // Use this for initialization
    IEnumerator Start() {
        // This 64 by 64 texture is shown until Diagonalic's first step assigns the texture field
        // instead.
        image.texture = new Texture2D(64, 64, TextureFormat.RGB24, false);
        texture = new Texture2D(textures[0].width, textures[0].height, TextureFormat.RGB24, false);
        yield return StartCoroutine(Diagonalic());
    }
    IEnumerator TopDown()
    {
        currentImage++;
        if (currentImage > textures.Length - 1)
        {
            currentImage = 0;
        }
        texture = image.texture as Texture2D;
        // Unity textures start at the bottom-left, so a falling j copies rows from the top edge
        // down.
        for (int j = texture.height; j >= 0; j--)
        {
            for (int i = 0; i < texture.width; i++)
            {
                texture.SetPixel(i, j, textures[currentImage].GetPixel(i, j));
            }
            // Apply uploads the row's SetPixel writes so the RawImage can show them.
            texture.Apply();
            image.texture = texture;
            yield return new WaitForFixedUpdate();
        }
        yield break;
    }
    IEnumerator BottomUp()
    {
        currentImage++;
        if (currentImage > textures.Length - 1)
        {
            currentImage = 0;
        }
        texture = image.texture as Texture2D;
        // Starts at row 0, the bottom edge, so the image rises into view.
        for (int j = 0; j < texture.width; j++)
        {
            for (int i = 0; i < texture.width; i++)
            {
                texture.SetPixel(i, j, textures[currentImage].GetPixel(i, j));
            }
            texture.Apply();
            image.texture = texture;
            yield return new WaitForFixedUpdate();
        }
        yield break;
    }
    IEnumerator ChangeImage1()
    {
        currentImage++;
        if (currentImage > textures.Length - 1)
        {
            currentImage = 0;
        }
        texture = image.texture as Texture2D;
        for (int j = 0; j < texture.width; j++)
        {
            // Step j fills column j and row j up to the diagonal, so the copied area is a square
            // growing from the bottom-left: after j = 2 it is the 3 by 3 block.
            for (int i = 0; i <= j; i++)
            {
                texture.SetPixel(j, i, textures[currentImage].GetPixel(j, i));
                texture.SetPixel(i, j, textures[currentImage].GetPixel(i, j));
            }
            texture.Apply();
            image.texture = texture;
            yield return new WaitForFixedUpdate();
        }
        yield break;
    }
    IEnumerator ChangeImage2()
    {
        currentImage++;
        if (currentImage > textures.Length - 1)
        {
            currentImage = 0;
        }
        texture = image.texture as Texture2D;
        for (int i = 0; i < texture.width; i++)
        {
            // Every pixel (i - j, j) has x + y = i, so each step fills one anti-diagonal out from
            // the bottom-left corner.
            for(int j = i; j >= 0; j--)
            {
                texture.SetPixel(i - j, j, textures[currentImage].GetPixel(i - j, j));
            }
            texture.Apply();
            image.texture = texture;
            yield return new WaitForFixedUpdate();
        }
        for (int i = texture.width - 1; i >= 0; i--)
        {
            for (int j = i; j >= 0; j--)
            {
                texture.SetPixel(i - j, j, textures[currentImage].GetPixel(i - j, j));
            }
            texture.Apply();
            image.texture = texture;
            yield return new WaitForFixedUpdate();
        }
        yield break;
    }

    IEnumerator Diagonalic()
    {
        currentImage++;
        if (currentImage > textures.Length - 1)
        {
            currentImage = 0;
        }
        // The integer overload excludes its upper bound, giving 0 to 3, one per AnimType; the
        // prefix is needed because System also defines Random.
        AnimType type = (AnimType)(UnityEngine.Random.Range(0,4));
        Debug.Log(type.ToString());
        for (int i = 0; i < texture.width; i++)
        {
            for (int x = i, y = 0; x >= 0 && y <= texture.height; x--, y++)
            {
                texture.SetPixel(GetXPos(x, type, 0),
                                                GetYPos(y, type, 0),
                                                textures[currentImage].GetPixel(GetXPos(x, type,0), GetYPos(y,type,0)));
            }
            texture.Apply();
            image.texture = texture;
            yield return new WaitForFixedUpdate();
        }
        // num 1 mirrors both axes, so as i falls the diagonals move on toward the opposite corner;
        // for BottomLeft at 64 by 64, i = 0 maps to (64, 64).
        for (int i = texture.width; i >= 0; i--)
        {
            for (int x = i, y = 0; x >= 0 && y <= texture.height; x--, y++)
            {
                texture.SetPixel(GetXPos(x, type, 1),
                                                GetYPos(y, type, 1),
                                                textures[currentImage].GetPixel(GetXPos(x, type, 1), GetYPos(y, type, 1)));
            }
            texture.Apply();
            image.texture = texture;
            yield return new WaitForFixedUpdate();
        }
        yield break;
    }
    
    int GetXPos(int i, AnimType type, int num)
    {
        switch (type)
        {
            case AnimType.BottomLeft:
                // Width 64 and i 10 give 10 for num 0 and 54 for num 1.
                return (num == 0)?(i):(texture.width - i);
            case AnimType.BottomRight:
                return (num == 0)?(texture.width-i):(i);
            case AnimType.TopLeft:
            case AnimType.TopRight:
                // type - 2 turns each Top value into its Bottom counterpart, with y mirrored,
                // so the enum order must stay as declared.
                return GetXPos(i, type - 2, num);
            default:
                return 0;
        }
    }
    int GetYPos(int j, AnimType type, int num)
    {
        switch (type)
        {
            case AnimType.BottomLeft:
                return (num == 0) ? (j) : (texture.height - j);
            case AnimType.BottomRight:
                return (num == 0) ? (j) : (texture.height - j);
            case AnimType.TopLeft:
            case AnimType.TopRight:
                // Flipping num makes Top types mirror y on the first pass and not the second:
                // TopLeft, num 0, j 3, height 64 gives 61.
                return GetYPos(j, type - 2, 1 - num);
            default:
                return 0;
        }
    }
}
