/*
 * Exercises the game's UI behaviours through the test host: each test builds objects with Make or
 * a prefab, advances time with Step, Run or RunUntil, then checks positions, scales, fills,
 * sprites or pixels. Tests share state only through the engine, such as LablesControll.instance,
 * Time.timeScale and the random seed. The All helper backs the pixel checks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : EngineTest
{
	[Fact]
	public void LevelGalleryCloud_FollowsTheScrollScaledPerAxis()
	{
		Scenes.RegisterGame();
		Host.LoadScene("Levels");
		Host.Step();
		Transform cloud = GameObject.Find("Cloud").transform, gallery = GameObject.Find("Gallery").transform;
		Vector3 from = gallery.localPosition;
		GameObject.Find("Scroll").GetComponent<ScrollRect>().horizontalNormalizedPosition = 0.5f;
		Host.Step();
		Assert.True(gallery.localPosition.x < from.x);
		// The cloud moves by half the gallery's x shift and stays at zero on y and z, so a gallery
		// moving from 0 to -200 puts the cloud at -100.
		Assert.Equal(new Vector3(0.5f * (gallery.localPosition.x - from.x), 0, 0), cloud.localPosition);
	}

	[Fact]
	public void Clickspawn_SpawnsABrickAtTheClick_WithMassFromItsSize_ForFiveSeconds()
	{
		MainCamera();
		Clickspawn spawner = Make<Clickspawn>("spawner");
		spawner.Brick = Host.Prefab(() => Make<Rigidbody2D>("Brick").gameObject);
		Host.Step();
		Host.MouseDown(new Vector2(1440, 540));
		Host.Step();
		GameObject brick = GameObject.Find("Brick(Clone)");
		Vector3 scale = brick.transform.localScale;
		Assert.InRange(scale.x, 0.4f, 0.8f);
		Assert.Equal(0.24f, scale.y, 4);
		// Mass is width times height times 50, so a 0.5 wide brick weighs 0.5 * 0.24 * 50 = 6.
		Assert.Equal(scale.x * scale.y * 50f, brick.GetComponent<Rigidbody2D>().mass, 4);
		// Precision 1 rounds both values to one decimal, so any x that rounds to 4.4 passes.
		Assert.Equal(4.44f, brick.transform.position.x, 1);
		Host.Run(5.1f);
		// Unity's overloaded equality makes a destroyed object compare equal to null, so this
		// shows the brick was removed after its five seconds.
		Assert.True(brick == null);
	}

	[Fact]
	public void LablesControll_ShowsHealthTurboAndWholeRockets()
	{
		LablesControll gauges = Host.Prefab(() =>
		{
			LablesControll l = Make<LablesControll>("gauges");
			l.HealthSlider = Make<Image>("health", l.transform);
			l.TurboSlider = Make<Image>("turbo", l.transform);
			l.RocketsLable = Make<Text>("rockets", l.transform);
			return l.gameObject;
		}).GetComponent<LablesControll>();
		LablesControll shown = ((GameObject)Object.Instantiate(gauges.gameObject)).GetComponent<LablesControll>();
		// The instantiated copy, not the prefab, must become the shared instance the following
		// calls go through.
		Assert.Same(shown, LablesControll.instance);
		LablesControll.instance.ChangeHealthLable(0.25f);
		LablesControll.instance.ChangeHTurboLable(1.5f);
		LablesControll.instance.ChangeRocketsLable(2.9f);
		Assert.Equal(0.25f, shown.HealthSlider.fillAmount);
		// fillAmount is clamped to 0..1, so the 1.5 turbo value shows as a full bar.
		Assert.Equal(1f, shown.TurboSlider.fillAmount);
		// 2.9 rockets display as 2, so only whole rockets are counted.
		Assert.Equal("2", shown.RocketsLable.text);
		// The prefab's bar keeps its default full fill, which shows the calls reached only the
		// copy.
		Assert.Equal(1f, gauges.HealthSlider.fillAmount);
	}

	[Fact]
	public void UIViewport_SetsTheCamerasRectAndSizeFromTwoCorners()
	{
		MainCamera();
		UIViewport viewport = Make<UIViewport>("viewport");
		viewport.topLeft = Make<Transform>("topLeft");
		viewport.topLeft.position = new Vector3(-5f * 16f / 9f, 5f, 0);
		viewport.bottomRight = Make<Transform>("bottomRight");
		viewport.fullSize = 2f;
		Host.Step();
		Camera cam = viewport.GetComponent<Camera>();
		// With bottomRight left at the origin, the expected rect is the top-left quarter: x 0, y
		// 0.5, width and height 0.5.
		Assert.Equal(new Rect(0, 0.5f, 0.5f, 0.5f), cam.rect);
		// The expected size 1 equals fullSize 2 scaled by the rect's 0.5 height.
		Assert.Equal(1f, cam.orthographicSize, 4);
	}

	[Fact]
	public void ImageSpriteAnimation_PicksTheFrameFromRealTime_AndStopsWhenTimeIsFrozen()
	{
		ImageSpriteAnimation anim = Make<ImageSpriteAnimation>("anim");
		anim.FrameRate = 10;
		anim.loop = true;
		for (int i = 0; i < 4; i++) anim.Sprites.Add(new Sprite { name = "frame" + i });
		ImageSpriteAnimation once = Make<ImageSpriteAnimation>("once");
		once.FrameRate = 10;
		once.IgnoreTimeScale = true;
		once.Sprites = anim.Sprites;
		Host.Step(2.35f);
		Image image = anim.GetComponent<Image>();
		// At 10 frames per second, 2.35 s is frame 23; the looping animation wraps to 23 mod 4 =
		// 3, while the non-looping one stops on its last frame, also index 3.
		Assert.Equal("frame3", image.overrideSprite.name);
		Assert.Equal("frame3", once.GetComponent<Image>().overrideSprite.name);
		Time.timeScale = 0f;
		Host.Step(0.1f);
		Assert.Equal("frame3", image.overrideSprite.name);
		anim.IgnoreTimeScale = true;
		Host.Step(0.1f);
		// Unscaled time kept running through the frozen step, so 2.55 s gives frame 25, and 25 mod
		// 4 = 1.
		Assert.Equal("frame1", image.overrideSprite.name);
		Assert.Equal("frame3", once.GetComponent<Image>().overrideSprite.name);
	}

	/// <summary>
	/// True only if every pixel matches c exactly; a zero-size texture passes.
	/// </summary>
	static bool All(Texture2D t, Color c)
	{
		for (int x = 0; x < t.width; x++)
			for (int y = 0; y < t.height; y++)
				if (t.GetPixel(x, y) != c) return false;
		return true;
	}

	[Fact]
	public void AnimatedRawImage_ShowsTheFirstImage_ThenTurnsIntoTheNext()
	{
		GameObject avatar = new GameObject("avatar");
		AnimatedRawImage.SetAnimatedTextures(avatar, Filled(8, Color.red), Filled(8, Color.blue));
		RawImage image = avatar.GetComponent<RawImage>();
		Assert.True(All((Texture2D)image.texture, Color.red));
		// At 2.5 s the first image is still shown; by 4 s the turn to the second has finished.
		Host.Run(2.5f);
		Assert.True(All((Texture2D)image.texture, Color.red));
		Host.Run(1.5f);
		Assert.True(All((Texture2D)image.texture, Color.blue));

		AnimatedRawImage.Delete(avatar);
		Host.Step();
		// Delete takes effect after a step: the component is gone and the object is deactivated.
		Assert.Null(avatar.GetComponent<AnimatedRawImage>());
		Assert.False(avatar.activeSelf);

		// The seed draws TopLeft for the turn to the second image: it starts in the top-left corner.
		UnityEngine.Random.InitState(3);
		AnimatedRawImage.SetAnimatedTextures(avatar, Filled(8, Color.red), Filled(8, Color.blue));
		Texture2D shown = (Texture2D)image.texture;
		Assert.True(Host.RunUntil(() => shown.GetPixel(0, 7) == Color.blue));
		Assert.Equal(Color.red, shown.GetPixel(1, 1));
	}

	[Fact]
	public void testImages_TurnsTheShownTextureIntoTheFirstImage()
	{
		testImages images = Make<testImages>("images");
		images.image = Make<RawImage>("raw");
		images.textures = new[] { Filled(8, Color.green) };
		Host.Run(0.1f);
		Texture2D shown = (Texture2D)images.image.texture;
		Assert.Equal(8, shown.width);
		// The same texture reference is checked again later, so the change to green happens in
		// place, partly done at 0.1 s and complete by 0.6 s.
		Assert.False(All(shown, Color.green));
		Host.Run(0.5f);
		Assert.True(All(shown, Color.green));
	}
}
