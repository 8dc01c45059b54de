/*
 * Drives the plugin components inside a simulated engine host. Each test builds its scene with
 * EngineTest's Make helpers, advances time through Host.Step, Host.Run or injected input, and then
 * asserts on object state. Terrain and SegmentAt set up a hill manager and find its segments by x.
 * Out counts live objects by name for the pool test. Several tests register prefabs or audio clips
 * under resource paths before the component they exercise starts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PluginTests : EngineTest
{
	/// <summary>
	/// Creates a hill manager whose ground starts at startX, with one zeroed height per segment, so
	/// the ground is flat. For example, Terrain(-20f, 40) spans 40 segments from x = -20, and the
	/// culling probes at -9.5, -8.5 and 19.5 assume each segment is one unit wide.
	/// </summary>
	static EasyHill2DManager Terrain(float startX, int segments)
	{
		EasyHill2DManager terrain = Make<EasyHill2DManager>("terrain");
		terrain.startX = startX;
		terrain.heights = new float[segments];
		return terrain;
	}

	/// <summary>
	/// Goes through the manager's singleton rather than a local reference and picks the segment
	/// whose half-open range [left, right) holds x. First throws if no segment covers x, so a bad
	/// probe fails the test instead of yielding null.
	/// </summary>
	static Hill2DNode SegmentAt(float x)
	{
		return EasyHill2DManager.Instance().getAllHill2DNodes().First(n => n.left <= x && x < n.right);
	}

	[Fact]
	public void Test_CullsTheSegmentsOutOfView_AndSpacePushesTheBallDown()
	{
		Camera cam = MainCamera();
		Terrain(-20f, 40);
		test ball = Make<test>("ball");
		Rigidbody2D body = ball.gameObject.AddComponent<Rigidbody2D>();
		Host.Step();
		// The first three asserts bracket the culling edge: x = -9.5 is culled and -8.5 is shown.
		// After the camera moves 12 units right, -8.5 must be culled and the last segment at 19.5
		// shown.
		Assert.False(SegmentAt(-9.5f).gameObject.activeSelf);
		Assert.True(SegmentAt(-8.5f).gameObject.activeSelf);
		Assert.True(SegmentAt(8.5f).gameObject.activeSelf);
		cam.transform.position = new Vector3(12, 0, -10);
		Host.Step();
		Assert.False(SegmentAt(-8.5f).gameObject.activeSelf);
		Assert.True(SegmentAt(19.5f).gameObject.activeSelf);

		// Records the fall speed after half a second, then holds Space for another half second.
		// Gravity alone lowers the velocity by 9.81 * 0.5 = 4.905, so requiring a drop larger than
		// 5.905 proves Space added at least 1 unit/s of downward push.
		Host.Run(0.5f);
		float falling = body.velocity.y;
		Host.KeyDown(KeyCode.Space);
		Host.Run(0.5f);
		Host.KeyUp(KeyCode.Space);
		Host.Step();
		Assert.True(body.velocity.y - falling < -9.81f * 0.5f - 1f);
	}

	[Fact]
	public void Destruction_ATapCutsACircleAtTheTappedPoint_TwoTapsTwoHoles()
	{
		Camera cam = MainCamera();
		Terrain(-20f, 40);
		Destruction tapper = cam.gameObject.AddComponent<Destruction>();
		tapper.par = Host.Prefab(() => Make<ParticleSystem>("dust").gameObject).GetComponent<ParticleSystem>();
		Host.Step();
		// The first tap arrives as a mouse press and the second as a touch. A Stationary frame at
		// the same point follows the Began one, and the final assert expects exactly two
		// ParticleSystems after all of this.
		Host.MouseDown(cam.WorldToScreenPoint(new Vector3(-7, 0, 0)));
		Host.Step();
		Host.Touch(cam.WorldToScreenPoint(new Vector3(7, 0, 0)), TouchPhase.Began);
		Host.Step();
		Host.Touch(cam.WorldToScreenPoint(new Vector3(7, 0, 0)), TouchPhase.Stationary);
		Host.Step();

		// Each hole is probed just inside and outside its edge. At x = -7, depth -4 is cut but -6
		// is solid. At x = 7, depth -1 is cut while x = 0 stays solid at that depth. The pair at x
		// = -12.5 and -11.5 checks how far the first hole reaches sideways.
		Assert.False(SegmentAt(-7f).IsSolidAt(-4f));
		Assert.True(SegmentAt(-7f).IsSolidAt(-6f));
		Assert.False(SegmentAt(7f).IsSolidAt(-1f));
		Assert.True(SegmentAt(0f).IsSolidAt(-1f));
		Assert.True(SegmentAt(-12.5f).IsSolidAt(-0.5f));
		Assert.False(SegmentAt(-11.5f).IsSolidAt(-2f));
		Assert.Equal(2, Object.FindObjectsOfType<ParticleSystem>().Length);
	}

	[Fact]
	public void CameraFollow2D_FollowsItsTarget_ButKeepsTheViewInsideTheTerrain()
	{
		Camera cam = MainCamera();
		// The ground spans x from 0 to 100. With the target at x = 2 the camera is held at x = 5 ·
		// 16/9 ≈ 8.89 and y = 5, which matches a view half-height of 5 at a 16:9 aspect with its
		// left and bottom edges on 0. The expected z is -40 throughout.
		Terrain(0f, 100);
		CameraFollow2D follow = cam.gameObject.AddComponent<CameraFollow2D>();
		follow.target = Make<Transform>("car");
		follow.target.position = new Vector3(2, 0, 0);
		Host.Run(0.1f);
		Assert.Equal(new Vector3(5f * 16f / 9f, 5f, -40f), cam.transform.position);
		// A target well inside the ground is matched exactly within 0.1 s.
		follow.target.position = new Vector3(50, 20, 0);
		Host.Run(0.1f);
		Assert.Equal(new Vector3(50, 20, -40), cam.transform.position);
		// At x = 99 the right edge clamps the view instead: 100 - 8.89 ≈ 91.11, compared to three
		// decimal places.
		follow.target.position = new Vector3(99, 20, 0);
		Host.Run(0.1f);
		Assert.Equal(100f - 5f * 16f / 9f, cam.transform.position.x, 3);
	}

	[Fact]
	public void ObjectsActivator_FromItsExample_SwitchesOnOnlyTheObjectsNearTheFollowedPoint()
	{
		Camera cam = MainCamera();
		// The example must put the activator on the main camera and expose it through the static
		// ObjectsActivator.activator. SetObjects has to come before StartActivation, which applies
		// the first pass immediately with no Step.
		Make<ObjectsActivatorExample>("example");
		Renderer near = Make<Renderer>("near"), ahead = Make<Renderer>("ahead"), behind = Make<Renderer>("behind");
		ahead.transform.position = new Vector3(50, 0, 0);
		behind.transform.position = new Vector3(-60, 0, 0);
		Host.Step();
		ObjectsActivator activator = ObjectsActivator.activator;
		Assert.Same(cam.gameObject, activator.gameObject);
		activator.SetObjects<Renderer>();
		activator.StartActivation();
		Assert.True(near.gameObject.activeSelf);
		Assert.False(ahead.gameObject.activeSelf);
		Assert.False(behind.gameObject.activeSelf);

		// 'near' sits at 0, 'ahead' at 50 and 'behind' at -60. With the camera at 0 only near is
		// on, at 30 near and ahead, at 70 only ahead, and at -30 near and behind. The activation
		// reach is therefore at least 30 units and under 50.
		cam.transform.position = new Vector3(30, 0, -10);
		Host.Run(0.05f);
		Assert.True(near.gameObject.activeSelf);
		Assert.True(ahead.gameObject.activeSelf);
		cam.transform.position = new Vector3(70, 0, -10);
		Host.Run(0.05f);
		Assert.False(near.gameObject.activeSelf);
		Assert.True(ahead.gameObject.activeSelf);
		cam.transform.position = new Vector3(-30, 0, -10);
		Host.Run(0.05f);
		Assert.True(near.gameObject.activeSelf && behind.gameObject.activeSelf);
		Assert.False(ahead.gameObject.activeSelf);
	}

	static List<GameObject> Out(string kind)
	{
		// FindObjectsOfType skips inactive objects, so objects returned to a pool drop out of this
		// list. The pool test relies on pooled instances keeping the kind's name.
		return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == kind).ToList();
	}

	[Fact]
	public void test_pool_ReusesThePoolsObjects_AndTheBurstStopsWhenThePoolIsEmpty()
	{
		foreach (string kind in new[] { "exp1", "exp2", "smoke_03", "w1_brick", "scrap1", "scrap3" })
			Host.RegisterResource("Pool/" + kind, Host.Prefab(() => Make<ParticleSystem>(kind).gameObject));
		test_pool demo = Make<test_pool>("demo");
		demo.dynamicPoint = Make<Transform>("point");
		demo.dynamicPoint.position = new Vector3(2, 3, 0);
		Host.Step();

		// exp1 appears at the dynamic point's position, while exp2 is parented to the point. Once
		// exp1 has gone inactive after 1.1 s, the next exp1 click must hand back the very same
		// object, which shows reuse.
		Host.ClickGui("exp1");
		Host.Step();
		GameObject blast = Assert.Single(Out("exp1"));
		Assert.Equal(new Vector3(2, 3, 0), blast.transform.position);
		Assert.True(blast.GetComponent<ParticleSystem>().isPlaying);
		Host.ClickGui("exp2");
		Host.Step();
		Assert.Same(demo.dynamicPoint, Assert.Single(Out("exp2")).transform.parent);
		Host.Run(1.1f);
		Assert.Empty(Out("exp1"));
		Host.ClickGui("exp1");
		Host.Step();
		Assert.Same(blast, Assert.Single(Out("exp1")));

		// One brick click spawns eight pieces, while scrap3 fills a whole pool of
		// Pool.ObjectsPerKind. All of them are inactive 0.6 s later. Pool.Scrap is expected to
		// return null for w2_box1, a kind with no registered resource.
		Host.ClickGui("w1_brick");
		Host.Step();
		Assert.Equal(8, Out("w1_brick").Count);
		Host.ClickGui("scrap3");
		Host.Step();
		Assert.Equal(Pool.ObjectsPerKind, Out("scrap3").Count);
		Host.Run(0.6f);
		Assert.Empty(Out("scrap3"));
		Assert.Empty(Out("w1_brick"));
		Assert.Null(Pool.Scrap(Pool.Scraps.w2_box1, Vector3.zero));
	}

	[Fact]
	public void AudioTest_PlaysStopsPausesAndResumesSoundsAndMusic()
	{
		foreach (string clip in new[] { "YOUR_SOUND_NAME_1", "YOUR_SOUND_NAME_2", "YOUR_BACKGROUND_SOUND_NAME" })
			Host.RegisterResource("Audio/" + clip, new AudioClip { name = clip, length = 30f });
		Make<AudioTest>("demo");
		Host.Step();
		Host.ClickGui("Play random sound");
		Host.Step();
		Host.Step();
		string stop = Assert.Single(Host.GuiTexts, t => t.StartsWith("Stop YOUR_SOUND_NAME_"));
		Assert.True(Object.FindObjectOfType<AudioSource>().isPlaying);
		Host.ClickGui(stop);
		Host.Step();
		Host.Step();
		Assert.Contains("Play random sound", Host.GuiTexts);
		Assert.Null(Object.FindObjectOfType<AudioSource>());

		// Background music has its own buttons and its own flag, Audio.isBackgroundMusicPlaying,
		// separate from Audio.paused used below.
		Host.ClickGui("PlayBackgroundMusic");
		Host.Step();
		Assert.True(Audio.isBackgroundMusicPlaying);
		Host.ClickGui("PauseBackgoundMusic");
		Host.Step();
		Assert.False(Audio.isBackgroundMusicPlaying);
		Host.Step();
		Host.ClickGui("ResumeBackground");
		Host.Step();
		Assert.True(Audio.isBackgroundMusicPlaying);

		// Pausing all sounds must stop every non-looping source, while looping sources are exempt
		// from the check. Resuming leaves two sources playing, and Stop all leaves exactly one.
		Host.ClickGui("PlayAsync random sound");
		Host.Step();
		Host.ClickGui("Pause all sounds");
		Host.Step();
		Assert.True(Audio.paused);
		Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && !s.loop);
		Host.Step();
		Host.ClickGui("Resume all sounds");
		Host.Step();
		Assert.False(Audio.paused);
		Assert.Equal(2, Object.FindObjectsOfType<AudioSource>().Count(s => s.isPlaying));
		Host.ClickGui("Stop all sounds");
		Host.Step();
		Assert.Single(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying);
	}

	[Fact]
	public void ComicsController_PlaysTheFivePanelsInTurn()
	{
		ComicsController comics = Make<ComicsController>("comics");
		// Five 10-second panels are stepped for 300 frames, and the first time each reports
		// isPlaying is recorded. A start time of 0 doubles as "not started yet".
		for (int i = 0; i < 5; i++)
		{
			Animation panel = Make<Animation>("panel" + i);
			panel.length = 10f;
			comics.animationList.Add(panel);
		}
		float[] started = new float[5];
		for (int frame = 0; frame < 300; frame++)
		{
			Host.Step();
			for (int i = 0; i < 5; i++)
				if (started[i] == 0 && comics.animationList[i].isPlaying) started[i] = Time.time;
		}
		// The expected starts are one second apart except for a half-second before the last panel,
		// and each gets 0.1 s of slack.
		float[] expected = { 0.3f, 1.3f, 2.3f, 3.3f, 3.8f };
		for (int i = 0; i < 5; i++) Assert.InRange(started[i], expected[i], expected[i] + 0.1f);
	}

	[Fact]
	public void ResultView_LightsTheStarsWon_AndCountsTheCoinsUp()
	{
		foreach (string clip in new[] { "game_finish_stars", "game_finish_scoring" })
			Host.RegisterResource("Audio/" + clip, new AudioClip { name = clip });
		ResultView result = Make<ResultView>("result");
		for (int i = 0; i < 3; i++)
		{
			result.stars[i] = Make<Animation>("star" + i, result.transform).gameObject;
			result.stars[i].SetActive(false);
			result.particles[i] = new GameObject("particles" + i);
			result.starsCoins[i] = Make<UILabel>("starCoins" + i, result.transform);
		}
		result.collectedCoins = Make<UILabel>("collected");
		result.headBounty = Make<UILabel>("bounty");
		result.total = Make<UILabel>("total");
		// ShowResultView receives 120, 0, 30 and 12 after its two flags. The asserts read 120 as
		// the first star's coins, 30 as the collected coins and 12 as the bounty, so the total is
		// 120 + 30 + 12 = 162. After 1.5 s the first star's label is yellow, and after 3 s only
		// the first star is lit.
		result.StartCoroutine(result.ShowResultView(true, false, 120, 0, 30, 12));
		Host.Run(1.5f);
		Assert.Equal("120", result.starsCoins[0].text);
		Assert.Equal(Color.yellow, result.starsCoins[0].color);
		Host.Run(1.5f);
		Assert.True(result.stars[0].activeSelf && result.particles[0].activeSelf);
		Assert.False(result.stars[1].activeSelf || result.starsCoins[1].gameObject.activeSelf);
		Assert.Equal("30", result.collectedCoins.text);
		Assert.Equal("12", result.headBounty.text);
		Assert.Equal("162", result.total.text);
	}
}
