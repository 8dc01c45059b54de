// The host's part: each scene of the game built in code, as the editor's scene files would place
// the project's components and set their fields. Art is left out: blank objects stand in for it.
using System;
using System.Reflection;
using FENROVEX;
using SerializableClasses;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds every scene's objects from code and hands each builder to Host under a scene or resource
/// name; nothing is built until Host loads that name, so each builder runs again on every load and
/// makes fresh objects.
/// </summary>
public static class Scenes
{
	/// <summary>Registers the game's scenes, and a blank clip for every sound the game names.</summary>
	public static void RegisterGame()
	{
		// Reads the same AudioFiles list that Audio.FindClip reads and registers a blank clip
		// under each entry's fullPath, so Audio can find a clip for every listed name by loading
		// that path.
		AudioSerialization audio = JsonUtility.FromJson<AudioSerialization>(Resources.Load<TextAsset>("AudioFiles").text);
		foreach (AudioFile file in audio.files)
			Host.RegisterResource(file.fullPath, new AudioClip { name = file.fileName });
		// Set here, before any scene is registered or loaded, so the layer name is in place for
		// every scene built later.
		LayerMask.names[8] = "DeadCar";
		// The factory makes a window whose Content starts inactive, with a Close button that calls
		// the window's own Close.
		Host.RegisterResource("CanvasNoVideo", Host.Prefab(() =>
		{
			NoVideoAvailable window = Add<NoVideoAvailable>("CanvasNoVideo");
			window.content = Obj("Content", window.transform, false);
			Btn("Close", window.content.transform, window.Close);
			return window.gameObject;
		}));
		// Program.Main loads one of these by the name given as its first argument, or "Levels"
		// through GameManager when no argument is given.
		Host.RegisterScene("Preloader", () => Add<MainPreloaderScript>("Preloader"));
		Host.RegisterScene("Locations", () => Add<LocationsView>("Locations"));
		Host.RegisterScene("Levels", Levels);
		Host.RegisterScene("CarSelect", CarSelect);
		Host.RegisterScene("ShopNew 2", () => Add<UIShopView>("Shop").TutorialGO = Obj("Tutorial", null, false));
		Host.RegisterScene("ShopCanvasWindow", ShopCanvasWindow);
		// Registers twenty race scenes named pack_track; for example, "3_2" builds Race(3, 2).
		for (int pack = 1; pack <= 5; pack++)
			for (int track = 1; track <= 4; track++)
			{
				// A for loop's variable is shared by every lambda made in it, so each lambda needs
				// its own copies. Without them, every race scene would call Race(6, 5), the values
				// left when the loops end.
				int p = pack, t = track;
				Host.RegisterScene(p + "_" + t, () => Race(p, t));
			}
	}

	/// <summary>Registers the plug-ins' demo scenes, with a blank prefab for every pooled kind.</summary>
	public static void RegisterDemos()
	{
		// Each name in the enum gets a blank prefab at "Pool/" plus that name; kind is a foreach
		// variable, so each prefab lambda keeps its own name.
		foreach (string kind in Enum.GetNames(typeof(Pool.Explosion)))
			Host.RegisterResource("Pool/" + kind, Host.Prefab(() => Add<ParticleSystem>(kind).gameObject));
		foreach (string kind in Enum.GetNames(typeof(Pool.Scraps)))
			Host.RegisterResource("Pool/" + kind, Host.Prefab(() => Add<Rigidbody2D>(kind).gameObject));
		Host.RegisterScene("test", () =>
		{
			Terrain();
			Add<Rigidbody2D>("Ball").gameObject.AddComponent<test>();
		});
		// Terrain returns the camera's object, so Destruction sits on the camera; its par is the
		// ParticleSystem on a blank Dust prefab.
		Host.RegisterScene("Destruction", () => Terrain().AddComponent<Destruction>().par = Host.Prefab(() => Add<ParticleSystem>("Dust").gameObject).GetComponent<ParticleSystem>());
		Host.RegisterScene("Clickspawn", () =>
		{
			Camera();
			// The Brick prefab is only built when the spawner instantiates it; the blank Ground
			// object has no components beyond its Transform.
			Add<Clickspawn>("Spawner").Brick = Host.Prefab(() => Add<Rigidbody2D>("Brick").gameObject);
			Obj("Ground");
		});
		Host.RegisterScene("test_pool", () =>
		{
			Camera();
			Add<test_pool>("Pool").dynamicPoint = Obj("Point").transform;
		});
		Host.RegisterScene("AudioTest", () => Add<AudioTest>("AudioTest"));
		Host.RegisterScene("DownloadManagerExample", () => Add<DownloadManagerExample>("Example"));
		Host.RegisterScene("ObjectsActivatorExample", () =>
		{
			Camera().gameObject.AddComponent<ObjectsActivatorExample>();
			// Five renderers along x at 0, 25, 50, 75 and 100.
			for (int i = 0; i < 5; i++) Add<Renderer>("Object " + i).transform.position = new Vector3(i * 25, 0, 0);
		});
		Host.RegisterScene("testFBScores", TestFBScores);
		Host.RegisterScene("testImages", () =>
		{
			testImages images = Add<testImages>("Images");
			images.image = Add<RawImage>("Image", images.transform);
			// Two 8×8 textures to switch between on the one RawImage.
			images.textures = new[] { new Texture2D(8, 8), new Texture2D(8, 8) };
		});
		Host.RegisterScene("TestLocalization", () =>
		{
			TestLocalization test = Add<TestLocalization>("TestLocalization");
			// The Next button calls OnNext on the same component whose t label it fills.
			test.t = Label("Language", test.transform);
			Btn("Next", test.transform, test.OnNext);
		});
		Host.RegisterScene("mockLogicShop", () => Add<mockLogicShop>("mockLogicShop"));
		Host.RegisterScene("ComicsController", () =>
		{
			ComicsController comics = Add<ComicsController>("Comics");
			// Panels are added in order, Panel 1 through Panel 5, so the list index is one less
			// than the number in the name.
			for (int i = 1; i <= 5; i++) comics.animationList.Add(Add<Animation>("Panel " + i, comics.transform));
		});
	}

	/// <summary>
	/// Tagged MainCamera so that Camera.main finds it; Program.ScreenPoint relies on this to turn
	/// world positions into tap points.
	/// </summary>
	static Camera Camera()
	{
		Camera cam = Add<Camera>("Main Camera");
		cam.tag = "MainCamera";
		// Ten units back along z from the plane z = 0, where the other objects of these scenes are
		// placed.
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	/// <summary>The terrain of the terrain demos, under the main camera; returns the camera's object.</summary>
	static GameObject Terrain()
	{
		// Forty heights starting at x = -20; a new float array is all zeros, so every height is 0.
		EasyHill2DManager terrain = Add<EasyHill2DManager>("Terrain");
		terrain.startX = -20f;
		terrain.heights = new float[40];
		return Camera().gameObject;
	}

	/// <summary>The Facebook scores test screen: a button a call, and the raw image for the profile picture.</summary>
	static void TestFBScores()
	{
		// Eight buttons, each wired straight to one testFBScores method; they can be pressed with
		// the button or tap commands by their names.
		testFBScores screen = Add<testFBScores>("testFBScores");
		screen.rawImage = Add<RawImage>("Picture", screen.transform);
		Btn("Init", screen.transform, screen.Init);
		Btn("Log In", screen.transform, screen.LogIn);
		Btn("Load User Scores", screen.transform, screen.LoadUserScores);
		Btn("Load App Scores", screen.transform, screen.LoadAppScores);
		Btn("Submit Score", screen.transform, screen.SubmitScore);
		Btn("Delete Score", screen.transform, screen.DeleteScore);
		Btn("Load Image", screen.transform, screen.LoadImage);
		Btn("Post", screen.transform, screen.Post);
	}

	// ---- helpers ----

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent);
		// Asks for an existing T first, so a type that every new object already carries, such as
		// Transform, is returned rather than added a second time.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>
	/// A bare object; when active is false, GameObject.Find and Program.Show both skip it until
	/// something activates it.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// A Text child whose text defaults to empty.
	/// </summary>
	public static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>
	/// The listener is optional; buttons wired later, or never, are still built.
	/// </summary>
	public static Button Btn(string name, Transform parent, UnityAction onClick = null)
	{
		Button b = Add<Button>(name, parent);
		if (onClick != null) b.onClick.AddListener(onClick);
		return b;
	}

	/// <summary>Sets a private serialized field, as the editor does.</summary>
	public static void Set(object target, string field, object value)
	{
		// Looks up a public or non-public instance field on the runtime type only, so a private
		// field declared on a base class is not found. A name that matches no field leaves f null,
		// and the next line throws.
		FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		// Enum.ToObject lets an int such as pack be passed whether the field is declared as an int
		// or as an enum.
		f.SetValue(target, f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, value) : value);
	}

	// ---- Levels ----

	/// <summary>
	/// The level map: twelve cells a pack in a row, the car previews, the popups, the Nemesis
	/// button and the cloud.
	/// </summary>
	static void Levels()
	{
		// Every part of the map sits under this one root object.
		Transform canvas = Obj("Levels").transform;
		ScrollRect scroll = Add<ScrollRect>("Scroll", canvas);
		scroll.content = Add<RectTransform>("Gallery", scroll.transform);
		GalleryCanvasView gallery = scroll.content.gameObject.AddComponent<GalleryCanvasView>();
		// A straight line from 1 at time 0 to 1.2 at time 1.
		gallery.IconAnimCurve = AnimationCurve.Linear(0, 1, 1, 1.2f);
		for (int pack = 1; pack <= 5; pack++)
			for (int level = 1; level <= 12; level++)
			{
				CellContainer cell = Add<RectTransform>("Cell " + pack + "-" + level, gallery.transform).gameObject.AddComponent<CellContainer>();
				// Cells sit 100 units apart, indexed across all packs: cell 1-1 is at (0 + 1 - 30)
				// × 100 = -2900, cell 3-6 at (24 + 6 - 30) × 100 = 0, and cell 5-12 at 3000.
				cell.transform.localPosition = new Vector3(((pack - 1) * 12 + level - 30) * 100, 0, 0);
				Set(cell, "packNumber", pack);
				Set(cell, "levelNumber", level);
				// Each of the six parts is a child named after the private field it fills.
				foreach (string part in new[] { "opened", "locked", "active", "complete", "star", "cup" })
					Set(cell, part, Add<RectTransform>(part, cell.transform).gameObject);
				// Finds the "active" child by name and hides it, while the other five parts start
				// active.
				cell.transform.Find("active").gameObject.SetActive(false);
				Set(cell, "avatarFB", Add<RectTransform>("avatar", cell.transform).gameObject.AddComponent<RawImage>());
			}
		// The locked preview is an object inside PredatorPreview; the unlocked one is a button
		// next to it, hidden until shown.
		gallery.previewPredatorLocked = Obj("PredatorLocked", Obj("PredatorPreview", canvas).transform);
		gallery.previewPredatorUnLocked = Btn("PredatorUnLocked", gallery.previewPredatorLocked.transform.parent).gameObject;
		gallery.previewPredatorUnLocked.SetActive(false);
		gallery.previewDefenderLocked = Obj("DefenderLocked", Obj("DefenderPreview", canvas).transform);
		gallery.previewDefenderUnLocked = Btn("DefenderUnLocked", gallery.previewDefenderLocked.transform.parent).gameObject;
		gallery.previewDefenderUnLocked.SetActive(false);

		// Friends' avatars: a slot for each of the nine levels a pack that scores name, at its cell.
		FBAvatarsManager avatars = Add<FBAvatarsManager>("FBAvatars", gallery.transform);
		avatars.AvatarHolder = Obj("AvatarHolder", avatars.transform);
		avatars.AvatarFrames = Obj("AvatarFrames", avatars.transform);
		for (int pack = 1; pack <= 5; pack++)
			for (int level = 1; level <= 9; level++)
			{
				// Slots use the same pack-level naming as the cells, but only levels 1 to 9 of
				// each pack get one.
				Transform slot = Obj("Slot " + pack + "-" + level, avatars.AvatarHolder.transform).transform;
				// Copies the local position of the cell that has the same pack-level name; the
				// cells must already exist, so this must run after the loop above.
				slot.localPosition = gallery.transform.Find("Cell " + pack + "-" + level).localPosition;
				RawImage avatar = Add<RawImage>("Avatar", slot);
				// The id counts across packs, nine to a pack: pack 2, level 1 gives (2 - 1) × 9 +
				// 1 = 10, and ids run from 1 to 45.
				avatars.avatars.Add(new FBAvatarsManager.FBAvatarHolder((pack - 1) * 9 + level, avatar.gameObject, avatar));
				// Frames are named "f" plus that same id, f1 to f45.
				Obj("f" + ((pack - 1) * 9 + level), avatars.AvatarFrames.transform);
			}

		GalleryCanvasViewWindows windows = Add<GalleryCanvasViewWindows>("Windows", canvas);
		// Each popup starts inactive and is stored in the private field of the same name.
		foreach (string popup in new[] { "fb_beatFriend", "fb_ConnectionFailed", "fb_ConnectionSuccess", "NoCupsPanel", "BuyPackPanel", "TurnireOpenedWindow", "CongratsPanel", "fbNewObj", "fbNewObjConnected" })
			Set(windows, popup, Obj(popup, windows.transform, false));
		windows.ToDoAnimator = Add<Animator>("ToDo", windows.transform);
		windows.ToDoAnimator.gameObject.SetActive(false);

		LevelGalleryModel model = Add<LevelGalleryModel>("Model", canvas);
		model.view = gallery;
		model.windowsView = windows;
		// Model and view hold references to each other, and the model also holds the windows.
		gallery.model = model;

		FORNEMEZIS nemesis = Add<FORNEMEZIS>("Nemesis", canvas);
		nemesis.Parent = Obj("NemesisPanel", canvas);
		nemesis.POEHALI = Btn("Play Nemesis", nemesis.Parent.transform);
		LevelGalleryCloud cloud = Add<LevelGalleryCloud>("Cloud", canvas);
		cloud.scrollContent = gallery.transform;
		cloud.dxyMovement = new Vector2(0.5f, 0);
		Add<SettingsInspector>("Settings", canvas).SettingsView = Obj("SettingsView", canvas, false);
		Transform challenges = Obj("Challenges", canvas).transform;
		for (int i = 0; i < 5; i++)
			Challenge(challenges, i < 3 ? ChallengesItem.ChallengsType.Day : (ChallengesItem.ChallengsType)(i - 2), i < 3 ? i : 0);
		Fortune fortune = Add<Fortune>("Fortune", canvas);
		fortune.btnClose = Btn("Close Fortune", fortune.transform);
		// Hidden only after btnClose is set, so the field is filled while the object is inactive.
		fortune.gameObject.SetActive(false);
	}

	/// <summary>A challenge card: its texts, bar, icons, animators and buttons.</summary>
	static void Challenge(Transform parent, ChallengesItem.ChallengsType type, int number)
	{
		// The card's name is its type's enum name and its number, such as "Day 0".
		ChallengesItem card = Add<ChallengesItem>(type + " " + number, parent);
		card.CT = type;
		card.numberMission = number;
		card.Opis = Label("Opis", card.transform);
		card.ChallengsTypes = Label("Type", card.transform);
		card.RewardColl = Label("Reward", card.transform);
		card.Fill = Add<Image>("Fill", card.transform);
		card.GoBtnImage = Add<Image>("GoImage", card.transform);
		card.Go = Btn("Go", card.transform, card.GoToLevel);
		card.Exit = Btn("Exit", card.transform);
		foreach (string icon in new[] { "CoinsIcon", "FlipsIcon", "KillsIcon", "CupsIcon" })
			card.IcoMissions.Add(Obj(icon, card.transform));
		foreach (string icon in new[] { "FuelIcon", "CoinIcon", "SpinsIcon" })
			card.IcoReward.Add(Obj(icon, card.transform));
		card.ControllerBtn = Add<Animator>("ButtonAnimator", card.transform);
		// ControllerGlobal is an Animator on the card itself, while ControllerBtn is on a child.
		card.ControllerGlobal = card.gameObject.AddComponent<Animator>();
	}

	// ---- CarSelect ----

	/// <summary>The five cars' panels with their buttons, the locked window and the dragon offer.</summary>
	static void CarSelect()
	{
		CarSelectView view = Add<CarSelectView>("CarSelect");
		view.cupsAnimator = Add<Animation>("Cups", view.transform);
		view.cupsAnimator.enabled = false;
		view.CoinsTxt = Label("Coins", view.transform);
		view.StarsTxt = Label("Stars", view.transform);
		for (int i = 0; i < 5; i++)
		{
			// Copies the loop index so that each button's lambda passes its own car; with the
			// shared i, every button would pass 5.
			int car = i;
			Transform panel = Btn("Car " + i, view.transform, () => view.CarSellected(car)).transform;
			view.CarsViews.Add(new CarSelectView.CarView
			{
				NameTxt = Label("Name", panel), PriceTxt = Label("Price", panel), CupsCostTxt = Label("Cups", panel),
				EngineTxt = Label("Engine", panel), RocketTxt = Label("Rocket", panel), TurboTxt = Label("Turbo", panel),
				HealthTxt = Label("Health", panel), Bought = Obj("Bought", panel)
			});
		}
		Btn("Back", view.transform, view.Back);
		// The locked window starts inactive, with its progress label inside it.
		view.LockedWindow.Window = Obj("LockedWindow", view.transform, false);
		view.LockedWindow.ProgressTxt = Label("Progress", view.LockedWindow.Window.transform);

		// Built as a separate root object, not under the CarSelect view; its panel starts
		// inactive.
		ForDragonLimited dragon = Add<ForDragonLimited>("DragonOffer");
		dragon.GO = Obj("DragonPanel", dragon.transform, false);
		dragon.price = Label("Price", dragon.GO.transform);
		dragon.buy = Btn("Buy Dragon", dragon.GO.transform);
	}

	/// <summary>The shop window that other scenes load next to themselves.</summary>
	static void ShopCanvasWindow()
	{
		ShopWindowView shop = Add<ShopWindowView>("ShopWindow");
		// MainPanel starts inactive, so the coin and fuel panels under it are hidden until it is
		// shown; Close Shop calls HideMainPanel.
		shop.MainPanel = Obj("MainPanel", shop.transform, false);
		shop.CoinsPanel = Obj("CoinsPanel", shop.MainPanel.transform);
		shop.CoinsTxt = Label("Coins", shop.CoinsPanel.transform);
		shop.FuelPanel = Obj("FuelPanel", shop.MainPanel.transform);
		shop.FuelTxt = Label("Fuel", shop.FuelPanel.transform);
		Btn("Close Shop", shop.MainPanel.transform, shop.HideMainPanel);
	}

	// ---- Race ----

	/// <summary>
	/// A race on track t of pack p: its mission comes with the track, pack 2's from the missions
	/// that the physics' reports count. The player starts behind three opponents; the HUD, the
	/// control layouts and the windows sit on the canvas.
	/// </summary>
	static void Race(int pack, int track)
	{
		// The missions and targets arrays match up by position, and track picks from both: Race(2,
		// 1) gives Coins with target 10, and Race(1, 4) gives Time with target 60. track must be
		// between 1 and 4.
		LevelData.Mission[] missions = pack == 2 ? new[] { LevelData.Mission.Coins, LevelData.Mission.Ram, LevelData.Mission.Obstacles, LevelData.Mission.KillBoss }
			: new[] { LevelData.Mission.Place, LevelData.Mission.Flips, LevelData.Mission.Kills, LevelData.Mission.Time };
		float[] targets = pack == 2 ? new float[] { 10, 2, 2, 1 } : new float[] { 3, 1, 1, 60 };
		Camera cam = Add<Camera>("Main Camera");
		cam.tag = "MainCamera";

		RaceManager race = Add<RaceManager>("RaceManager");
		// The reward grows with the pack: 50 for pack 1, up to 250 for pack 5.
		race.levelData = new LevelData { mission = missions[track - 1], target = targets[track - 1], reward = 50 * pack };
		// The player starts at x = 0 with a maximum speed of 200.
		Car2DController player = Car("Player", 0, 200);
		player.isPlayer = true;
		player.Skiner = player.gameObject.AddComponent<NEWCar2DSkinerModule>();
		// SetSprite picks sprites by name from this collection, so each name set below must be one
		// of these six.
		tk2dSpriteCollectionData sprites = new tk2dSpriteCollectionData("body_0.0", "body_0.1", "body_0.2", "wheel_0.0", "wheel_1.0", "wheel_2.0");
		player.Skiner.BodySkin.BodySprites = Add<tk2dSprite>("Body", player.transform);
		player.Skiner.BodySkin.BodySprites.Collection = sprites;
		player.Skiner.BodySkin.BodySprites.SetSprite("body_0.0");
		tk2dSprite wheel = Add<tk2dSprite>("Wheel", player.transform);
		wheel.Collection = sprites;
		wheel.SetSprite("wheel_0.0");
		player.Skiner.WheelSkin.WheelsSprites.Add(wheel);
		race.car = player.transform;
		race.carController = player;
		race.carTransforms.Add(player.transform);
		for (int i = 1; i <= 3; i++)
			race.carTransforms.Add(Car("Opponent " + i, 10 * i + 10, 150 - 20 * i).transform);
		cam.gameObject.AddComponent<CarFollow>().target = player.transform;

		Transform canvas = Obj("Interface").transform;
		InterfaceModel model = Add<InterfaceModel>("Model", canvas);
		InterfaceView view = model.view = Add<InterfaceView>("View", canvas);
		view.localize = view.gameObject.AddComponent<interfacesLocalizator>();
		view.localize.Go123 = "GO";
		view.MissionProgressIcon = new InterfaceView.RaceMissionImages();
		// Every public field of RaceMissionImages gets an object named after that field plus
		// "Icon".
		foreach (FieldInfo icon in typeof(InterfaceView.RaceMissionImages).GetFields())
			icon.SetValue(view.MissionProgressIcon, Obj(icon.Name + "Icon", canvas));
		// The HUD panel starts inactive, so nothing placed under hud can be found by name or
		// listed by show until the panel is activated.
		view.InterfacePanel = Obj("InterfacePanel", canvas, false);
		Transform hud = view.InterfacePanel.transform;
		view.MissionProgressLabel = Label("Mission", hud);
		view.Coin = Label("Coins", hud, "0");
		view.positionLable = Label("Position", Obj("PositionPanel", hud).transform);
		view.timeLabel = Label("Time", hud);
		Btn("Pause", hud, model.OnButtonPauseClick);
		view.StartCountPanel = Add<Animation>("Countdown", canvas).gameObject;
		view.StartCountPanel.SetActive(false);
		// The countdown entries are stored in the order 3, 2, 1.
		view.CountSprite = new[] { Label("3", view.StartCountPanel.transform, "3").gameObject, Label("2", view.StartCountPanel.transform, "2").gameObject, Label("1", view.StartCountPanel.transform, "1").gameObject };
		view.GoSprite = Label("Go", view.StartCountPanel.transform);
		view.GoSprite.gameObject.SetActive(false);
		view.massagesParent = Obj("Messages", hud).transform;
		LabelPool pool = Add<LabelPool>("LabelPool", canvas);
		for (int i = 0; i < 3; i++)
		{
			// Three pooled message texts, each on an object that also has an Animation, all
			// starting hidden.
			Text message = Add<Animation>("Message " + i, pool.transform).gameObject.AddComponent<Text>();
			message.gameObject.SetActive(false);
			pool.labels.Add(message);
		}
		Controls(view, hud);
		LablesControll gauges = Add<LablesControll>("Gauges", hud);
		gauges.HealthSlider = Add<Image>("Health", gauges.transform);
		gauges.TurboSlider = Add<Image>("Turbo", gauges.transform);
		gauges.RocketsLable = Label("Rockets", gauges.transform);
		Target target = Add<Image>("Target", hud).gameObject.AddComponent<Target>();
		target.MyCam = cam;

		// The same component is stored both on the view and in a local for wiring.
		ReviveControllerForUI revive = view.ReviveForUi = Add<ReviveControllerForUI>("Revive", canvas);
		revive.Window = Obj("ReviveWindow", revive.transform, false);
		revive._close = Btn("Close Revive", revive.Window.transform);
		revive._video = Btn("Revive Video", revive.Window.transform);
		revive.Text_timer = Label("Timer", revive.Window.transform);
		revive.Fill = Add<Image>("Fill", revive.Window.transform);

		CanvasWindows windows = Add<CanvasWindows>("Windows", canvas);
		windows.ToDoWindow = Obj("ToDoWindow", windows.transform, false);
		windows.Locations = new GameObject[5];
		for (int i = 0; i < 5; i++) windows.Locations[i] = Obj("Location " + (i + 1), windows.ToDoWindow.transform);
		windows.MissionTxt = Label("Mission", windows.ToDoWindow.transform);
		windows.CupDone = Obj("CupDone", windows.ToDoWindow.transform);
		windows.StarDone = Obj("StarDone", windows.ToDoWindow.transform);
		// Start calls the view's right handler and Levels its left handler; the pause and result
		// windows below follow the same pattern: Resume and Next go right, Levels and Restart go
		// left.
		Btn("Start", windows.ToDoWindow.transform, view.OnBtnRightClick);
		Btn("Levels", windows.ToDoWindow.transform, view.OnBtnLeftClick);
		windows.PauseWindow = Obj("PauseWindow", windows.transform, false);
		// Caption adds a Text whose text is the key and registers it with the localizer.
		Caption(view.localize, Obj("Title", windows.PauseWindow.transform), "PAUSE");
		Caption(view.localize, Btn("Resume", windows.PauseWindow.transform, view.OnBtnRightClick).gameObject, "RESUME");
		Caption(view.localize, Btn("Levels", windows.PauseWindow.transform, view.OnBtnLeftClick).gameObject, "LEVELS");
		windows.ResultWindow = Obj("ResultWindow", windows.transform, false);
		Transform result = windows.ResultWindow.transform;
		// Caption returns its target, so Victory and Defeat are stored as the objects themselves.
		windows.Victory = Caption(view.localize, Obj("Victory", result), "VICTORY");
		windows.Defeat = Caption(view.localize, Obj("Defeat", result), "DEFEAT");
		Caption(view.localize, Btn("Restart", result, view.OnBtnLeftClick).gameObject, "RESTART");
		Caption(view.localize, Btn("Next", result, view.OnBtnRightClick).gameObject, "NEXT");
		Button bonus = Btn("Video Bonus", result);
		// After starting the video, the button hides itself, so it cannot be clicked again while
		// it stays hidden.
		bonus.onClick.AddListener(() => { model.ShowVideoForCoins(); bonus.gameObject.SetActive(false); });
		Btn("Share", result, model.PostFb);
		ResultView panel = windows.resultView = Add<ResultView>("ResultPanel", result);
		for (int i = 0; i < 3; i++)
		{
			// Each of the three slots gets a hidden star, hidden particles and a coin label.
			panel.stars[i] = Add<Animation>("Star " + i, panel.transform).gameObject;
			panel.stars[i].SetActive(false);
			panel.particles[i] = Obj("Particles " + i, panel.transform, false);
			panel.starsCoins[i] = Add<UILabel>("StarCoins " + i, panel.transform);
		}
		panel.collectedCoins = Add<UILabel>("Collected", panel.transform);
		panel.headBounty = Add<UILabel>("Bounty", panel.transform);
		panel.total = Add<UILabel>("Total", panel.transform);
		// The result panel starts hidden, inside the result window, which is also hidden.
		panel.gameObject.SetActive(false);
	}

	/// <summary>A fixed label whose text is its key in the language files, for the localizer.</summary>
	static GameObject Caption(interfacesLocalizator localize, GameObject target, string key)
	{
		// Adds a Text to an object that was just made, puts the key in as its text and lists it
		// for localizing.
		Text text = target.AddComponent<Text>();
		text.text = key;
		localize.textsToLocalize.Add(text);
		return target;
	}

	/// <summary>
	/// Places a car on the x axis at height 0 and sets its engine's maximum speed.
	/// </summary>
	static Car2DController Car(string name, float x, float speed)
	{
		Car2DController car = Add<Car2DController>(name);
		car.transform.position = new Vector3(x, 0, 0);
		car.EngineModule.MaxSpeed = speed;
		return car;
	}

	/// <summary>
	/// The four control layouts, each with a turbo and a rocket button; all but the tilt layout
	/// also have the Left and Right buttons.
	/// </summary>
	static void Controls(InterfaceView view, Transform hud)
	{
		// The four layouts become, in order, the only children of a new Controls object.
		ControllsMessenger messenger = Add<ControllsMessenger>("Controls", hud);
		string[] layouts = { "RightHand", "LeftHand", "Extra", "Tilt" };
		for (int i = 0; i < layouts.Length; i++)
		{
			Transform layout = Obj(layouts[i] + "Controlls", messenger.transform).transform;
			// Index i of each button array matches the layout at index i in layouts.
			messenger.buttonsTurbo[i] = Add<Image>("Turbo", layout).gameObject.AddComponent<IGUIControllsButton>();
			messenger.buttonsRocket[i] = Add<Image>("Rocket", layout).gameObject.AddComponent<IGUIControllsButton>();
			// Index 3 is Tilt, so it gets no Left and Right buttons and those array slots are left
			// unset.
			if (i < 3)
			{
				messenger.rotateLeft[i] = Add<IGUIControllsButton>("Left", layout);
				messenger.rotateRight[i] = Add<IGUIControllsButton>("Right", layout);
			}
		}
		// GetChild(0) to GetChild(3) follow the order in which the layouts were added: RightHand,
		// LeftHand, Extra, Tilt.
		view.RightHandControlls = messenger.transform.GetChild(0).gameObject;
		view.LeftHandControlls = messenger.transform.GetChild(1).gameObject;
		view.ExtraControlls = messenger.transform.GetChild(2).gameObject;
		view.TiltControlls = messenger.transform.GetChild(3).gameObject;
	}
}
