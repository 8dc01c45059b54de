/*
 * Shows one texture on a RawImage, or cycles through several, replacing one picture with the next
 * by a diagonal pixel wipe. SetAnimatedTextures is the entry point. SetTexture copies the first
 * texture into a private ARGB32 texture that the component owns and displays. With two or more
 * textures, the Animating coroutine loops forever: it picks a random corner, runs Diagonalic to
 * copy the next texture into the owned one diagonal by diagonal, then pauses three seconds. Delete
 * releases the owned texture and the component.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(RawImage))]
public class AnimatedRawImage : MonoBehaviour
{
    private RawImage rawImage;
    private Texture2D texture;
    private Texture2D[] textures;
    /// <summary>
    /// Index into textures of the picture being wiped in. It starts at -1 so the first Animating
    /// pass moves to 0, and it is not reset by later SetAnimatedTextures calls.
    /// </summary>
    private int currentImage = -1;

    private static AnimatedRawImage SetTexture(GameObject go, Texture2D texture)
    {
        var animImg = go.GetComponent<AnimatedRawImage>();
        if (animImg == null)
            animImg = go.AddComponent<AnimatedRawImage>();

        //создаем новую текстуру из предыдущей, чтобы пиксели менять на том же формате
        var pixels = texture.GetPixels32();
        // The previous owned copy is destroyed before it is replaced, so repeated calls do not
        // leave textures behind.
        if (animImg.texture != null)
            Destroy(animImg.texture);
        animImg.texture = new Texture2D(texture.width, texture.height, TextureFormat.ARGB32, false);
        animImg.texture.SetPixels32(pixels);
        animImg.texture.Apply();

        animImg.rawImage = animImg.GetComponent<RawImage>();
        animImg.rawImage.texture = animImg.texture;
        return animImg;
    }

    public static void Delete(GameObject go)
    {
        var animImg = go.GetComponent<AnimatedRawImage>();
        if (animImg != null)
        {
            Destroy(animImg.texture);
            Destroy(animImg);
        }
        go.SetActive(false);
    }

    public static void SetAnimatedTextures(GameObject go, params Texture2D[] textures)
    {
        // Only an empty array is rejected here; its first element becomes the still image.
        if (textures.Length == 0)
            throw new System.Exception("Array of texture must be not null!");

        var animTex = SetTexture(go, textures[0]);
        animTex.textures = textures;
        animTex.gameObject.SetActive(true);
        // Stopping first keeps an older Animating loop from running alongside the new one; with a
        // single texture the image simply stays still.
        animTex.StopAllCoroutines();
        if (textures.Length > 1)
            animTex.StartCoroutine(animTex.Animating());
    }

    private IEnumerator Animating()
    {
        while (true)
        {
            currentImage++;
            if (currentImage > textures.Length - 1)
                currentImage = 0;

            // With int arguments Random.Range excludes the maximum, so this picks one of the four
            // corners, 0 to 3.
            var type = (AnimType) UnityEngine.Random.Range(0, 4);
            yield return this.StartCoroutine(Diagonalic(type));
            yield return this.StartCoroutine(Wait());
        }
    }

    private IEnumerator Wait(float seconds = 3.0f)
    {
        while (seconds > 0.0f)
        {
            // Counts down by the physics step once per fixed update, so the default pause lasts
            // about three seconds of fixed-time ticks.
            seconds -= Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
    }

    public enum AnimType
    {
        BottomLeft = 0,
        BottomRight,
        TopLeft,
        TopRight
    }

    private IEnumerator Diagonalic(AnimType type)
    {
        // In the first half of the wipe, diagonal i holds the points with x + y = i, starting at
        // the chosen corner. Each diagonal gets one Apply, and the loop yields after diagonals 0,
        // 3, 6 and so on, so a 256-wide texture takes about 86 waits.
        for (int i = 0; i < texture.width; i++)
        {
            int x = i;
            int y = 0;
            while (x >= 0 && y <= texture.height)
            {
                texture.SetPixel(GetXPos(x, type), GetYPos(y, type), textures[currentImage].GetPixel(GetXPos(x, type), GetYPos(y, type)));
                x--;
                y++;
            }
            texture.Apply();
            rawImage.texture = texture;
            if (i % 3 == 0)
                yield return new WaitForFixedUpdate();
        }
        // The second half uses the mirrored mapping (num 1), starting from the longest diagonal
        // and shrinking toward the opposite corner.
        int c = texture.width;

        while (c >= 0)
        {
            int x = c;
            int y = 0;
            while (x >= 0 && y <= texture.height)
            {
                texture.SetPixel(GetXPos(x, type, 1), GetYPos(y, type, 1), textures[currentImage].GetPixel(GetXPos(x, type, 1), GetYPos(y, type, 1)));
                x--;
                y++;
            }
            texture.Apply();
            rawImage.texture = texture;
            if (c % 3 == 0)
                yield return new WaitForFixedUpdate();
            c--;
        }
    }

    /// <summary>
    /// BottomLeft keeps column i in the first half and mirrors it to width - i in the second;
    /// BottomRight does the reverse. For example, width 100 and i 30 give 30 or 70.
    /// </summary>
    private int GetXPos(int i, AnimType type, int num = 0)
    {
        switch (type)
        {
            case AnimType.BottomLeft:
                return (num == 0) ? i : (texture.width - i);
            case AnimType.BottomRight:
                return (num == 0) ? (texture.width - i) : i;
            case AnimType.TopLeft:
            case AnimType.TopRight:
                // Top variants reuse the bottom mappings with y mirrored: type - 2 turns
                // TopLeft into BottomLeft and TopRight into BottomRight.
                return GetXPos(i, type - 2, num);
        }
        return 0;
    }

    /// <summary>
    /// For both bottom corners, rows count from the bottom (j) in the first half and from the top
    /// (height - j) in the second. The top corners flip num, so TopLeft's first half starts at row
    /// height - j.
    /// </summary>
    private int GetYPos(int j, AnimType type, int num = 0)
    {
        switch (type)
        {
            case AnimType.BottomLeft:
                return (num == 0) ? j : (texture.height - j);
            case AnimType.BottomRight:
                return (num == 0) ? j : (texture.height - j);
            case AnimType.TopLeft:
            case AnimType.TopRight:
                return GetYPos(j, type - 2, 1 - num);
        }
        return 0;
    }
}
