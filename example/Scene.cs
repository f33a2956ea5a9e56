// The scene Unity would load (engine assets, not written): every screen, handler and reference that
// src/ expects, built in code under an inactive root, plus the prefabs that Resources.Load returns.
using System.Collections.Generic;
using UnityEngine;

static class Scene
{
	/// <summary>
	/// Every screen, in the order added. Show prints them in this order, and Build clears the list
	/// so a rebuild starts empty.
	/// </summary>
	public static readonly List<GameObject> Screens = new List<GameObject>();
	/// <summary>
	/// This must be assigned before the first Screen call, which hands it to each ScreenTransition.
	/// </summary>
	static BackButtonHandler back;

	static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		// x, y and z apply only under a parent. A root object stays at the origin.
		if (parent != null)
		{
			go.transform.parent = parent;
			go.transform.localPosition = new Vector3(x, y, z);
		}
		return go;
	}

	static tk2dSprite Sprite(string name, Transform parent, string sprite, float x = 0, float y = 0, float z = 0)
	{
		tk2dSprite s = Make(name, parent, x, y, z).AddComponent<tk2dSprite>();
		s.SetSprite(sprite);
		return s;
	}

	static tk2dTextMesh Text(string name, Transform parent, string text, float x = 0, float y = 0)
	{
		// A text sits 0.1 in front of its parent, so it draws over the panel behind it.
		tk2dTextMesh t = Make(name, parent, x, y, -0.1f).AddComponent<tk2dTextMesh>();
		t.text = text;
		return t;
	}

	static BoxCollider Box(GameObject go, float w, float h, bool trigger = false, float d = 0.2f)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(w, h, d);
		b.isTrigger = trigger;
		return b;
	}

	// A tk2d button: sprite, collider and the script that reports its name to the handler.
	static GameObject Button(string name, Transform parent, AVButtonHandler handler, float x, float y, float w = 1.6f, float h = 0.6f)
	{
		// Buttons sit at -0.2, in front of texts at -0.1.
		GameObject go = Sprite(name, parent, "button", x, y, -0.2f).gameObject;
		Box(go, w, h);
		go.AddComponent<tk2dButtonScript>().buttonHandler = handler;
		return go;
	}

	// A screen in camera space (z from the camera), hidden until shown.
	static T Screen<T>(string name, Transform parent, float z, GameObject toShowOnBack = null) where T : Component
	{
		GameObject go = Make(name, parent, 0, 0, z);
		// The screen is deactivated before its component is added, so that component's Awake and
		// OnEnable wait until the screen is shown.
		go.SetActive(false);
		Screens.Add(go);
		T s = go.AddComponent<T>();
		if (s is ScreenTransition st)
		{
			st.backButton = back;
			st.toShowOnBack = toShowOnBack;
		}
		return s;
	}

	static T With<T>(GameObject go, System.Action<T> set) where T : Component
	{
		T c = go.AddComponent<T>();
		set(c);
		return c;
	}

	static BackButton BackTo(Transform screen, ScreenTransition show)
	{
		// The script's handler is set after the BackButton exists, because the button reports to
		// the BackButton itself. screenToHide is null if the screen has no ScreenTransition.
		BackButton b = Button("Back", screen, null, -5.6f, 3.1f, 1, 0.6f).AddComponent<BackButton>();
		b.GetComponent<tk2dButtonScript>().buttonHandler = b;
		b.screenToShow = show;
		b.screenToHide = screen.GetComponent<ScreenTransition>();
		return b;
	}

	/// <summary>
	/// levelButton is the prefab from BuildPrefabs, shared by every level grid. The caller
	/// activates the returned root.
	/// </summary>
	public static GameObject Build(GameObject levelButton)
	{
		Screens.Clear();
		GameObject root = new GameObject("Scene");
		root.SetActive(false);
		Transform r = root.transform;

		// Services first: their Start runs first.
		GameObject data = Make("GameDataCache", r);
		GameDataCache cache = data.AddComponent<GameDataCache>();
		AchievementHandler achievements = With<AchievementHandler>(data, a => a.gameDataCache = cache);
		LeaderboardHandler leaderboards = With<LeaderboardHandler>(data, l => l.gameDataCache = cache);

		GameObject sound = Make("SoundController", r);
		sound.AddComponent<AudioSource>();
		SoundController sc = sound.AddComponent<SoundController>();
		sc.bgmClip = Make("Music", sound.transform).AddComponent<AudioSource>();
		// Every public AudioClip field gets a clip named after the field, so no sound reference is
		// null, new fields included.
		foreach (var f in typeof(SoundController).GetFields())
			if (f.FieldType == typeof(AudioClip))
				f.SetValue(sc, new AudioClip(f.Name));

		AdvertHandler adverts = Make("Adverts", r).AddComponent<AdvertHandler>();
		Make("PushNotificationHandler", r).AddComponent<PushNotificationHandler>();
		back = Make("BackButtonHandler", r).AddComponent<BackButtonHandler>();

		GameObject camera = Make("Main Camera", r, 0, 0, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraFollow2D>();
		Transform cam = camera.transform;

		// House ads: the quad stays active so it hears the downloads; DynamicAds hides it.
		GameObject quad = Make("HouseAd", cam, 3.6f, -0.4f, 3.5f);
		// Two triangles form a unit square centred on the quad, matching its 1 × 1 collider.
		quad.AddComponent<MeshFilter>().mesh = new Mesh
		{
			vertices = new[] { new Vector3(-0.5f, -0.5f), new Vector3(0.5f, -0.5f), new Vector3(-0.5f, 0.5f), new Vector3(0.5f, 0.5f) },
			triangles = new[] { 0, 2, 1, 2, 3, 1 },
		};
		quad.AddComponent<MeshRenderer>();
		Box(quad, 1, 1);
		DynamicAds ad = With<DynamicAds>(quad, d => { d.adSlotPrefix = "EndLevel"; d.autoIncrementAd = true; d.autoShowAd = false; });
		ad.closeButton = Sprite("HouseAdClose", cam, "close", 0, 0, 3.4f).gameObject;
		Box(ad.closeButton, 0.4f, 0.4f);
		// The close button starts hidden.
		ad.closeButton.SetActive(false);
		HouseAdHandler houseAds = Make("HouseAds", r).AddComponent<HouseAdHandler>();
		houseAds.adOne = ad;
		// The panel shares the quad's x and y and sits 0.1 behind it, at z 3.6 against 3.5.
		houseAds.adTwo = Sprite("HouseAdPanel", cam, "house_ad_panel", 3.6f, -0.4f, 3.6f).gameObject;

		// The message box stays active; its box is the popup.
		AVMsgBox msg = Make("AVMsgBox", cam, 0, 0, 1).AddComponent<AVMsgBox>();
		Transform box = (msg.box = Sprite("MsgBox", msg.transform, "msgbox_panel").gameObject).transform;
		msg.titleText = Text("Title", box, "", 0, 1);
		msg.messageText = Text("Message", box, "", 0, 0.2f);
		msg.yesButton = Button("YES", box, msg, -1.2f, -1);
		msg.noButton = Button("NO", box, msg, 1.2f, -1);
		msg.okButton = Button("OK", box, msg, 0, -1);

		CustomAppStorePage store = Screen<CustomAppStorePage>("StorePage", cam, 1.5f);
		store.soundControl = sc;
		back.appStorePage = store;
		Text("Title", store.transform, "More games", 0, 2);
		Button("Quit", store.transform, store, -1.2f, -2.5f);
		Button("Close", store.transform, store, 1.2f, -2.5f);

		// Title.
		TitleTransition title = Screen<TitleTransition>("TitleScreen", cam, 5);
		// The title is the only screen active at the start.
		title.gameObject.SetActive(true);
		Transform t = title.transform;
		MainMenuHandler menu = title.mainMenu = t.gameObject.AddComponent<MainMenuHandler>();
		menu.soundControl = sc;
		menu.titleScreen = title;
		TitleAnimation anim = t.gameObject.AddComponent<TitleAnimation>();
		anim.titleLogo = With<TweenScale>(Sprite("Logo", t, "title_logo", 0, 1.5f, -0.3f).gameObject, w => { w.from = Vector3.one * 0.01f; w.to = Vector3.one; w.duration = 0.5f; });
		anim.titleDino = With<TweenPosition>(Sprite("Dino", t, "title_dino", -3.5f, 0.7f, -0.3f).gameObject, w => { w.from = new Vector3(-3.5f, 0.7f, -0.3f); w.to = new Vector3(-3.5f, -1, -0.3f); w.duration = 0.5f; });
		GameObject light = Sprite("Light", t, "title_light", 0, 1.5f, -0.2f).gameObject;
		anim.titleLight = With<TweenScale>(light, w => { w.from = Vector3.one * 0.5f; w.to = Vector3.one; });
		With<RotateForever>(light, w => { w.enableZAxis = true; w.zSpeed = 0.5f; });
		GameObject bg = Make("Background", t, -6.4f, 0, 1);
		With<BackgroundParallax>(bg, p =>
		{
			p.backSpriteToRepeat = Sprite("Back", bg.transform, "title_back");
			p.middleSpriteToRepeat = Sprite("Middle", bg.transform, "title_middle", 0, -1, -0.1f);
			p.frontObjectToRepeat = Sprite("Front", bg.transform, "title_front", 0, -2.5f, -0.2f).gameObject;
		});
		Button("Play", t, menu, 0, -1.5f, 2.4f, 1);
		Button("Sound", t, menu, -5.6f, 3.1f, 0.8f, 0.8f);
		// Leaderboards and SignIn share the spot (5.6, 3.1).
		menu.GooglePlayButtons = new[] { Button("Achievements", t, menu, 4, 3.1f), Button("Leaderboards", t, menu, 5.6f, 3.1f) };
		menu.GooglePlayLoginButtons = new[] { Button("SignIn", t, menu, 5.6f, 3.1f) };
		GameObject restore = Button("Restore", t, null, -5, -3.1f);
		restore.GetComponent<tk2dButtonScript>().buttonHandler = restore.AddComponent<RestorePurchases>();
		GameObject privacy = Sprite("PrivacyPolicy", t, "privacy", 5.4f, -3.1f, -0.2f).gameObject;
		Box(privacy, 1.6f, 0.5f);
		privacy.AddComponent<PrivacyPolicy>();

		// Bike select.
		ScreenTransition bikes = Screen<ScreenTransition>("BikeSelectScreen", cam, 5, t.gameObject);
		menu.bikeSelectScreen = bikes;
		BikeSelector selector = With<BikeSelector>(bikes.gameObject, b => { b.gameDataCache = cache; b.soundControl = sc; b.screenToHide = bikes; });
		Text("Title", bikes.transform, "CHOOSE YOUR BIKE", 0, 2.8f);
		// Five buttons named 1Bike to 5Bike sit at x -5, -2.5, 0, 2.5 and 5. The name is what the
		// script reports, so renaming changes what the selector hears.
		for (int i = 1; i <= 5; i++)
			Button(i + "Bike", bikes.transform, selector, -5 + 2.5f * (i - 1), 0.3f, 2, 1.6f);
		Button("NextButton", bikes.transform, selector, 5.4f, -3);
		BackTo(bikes.transform, title);

		// Level select: four grids of ten.
		ScreenTransition levels = Screen<ScreenTransition>("LevelSelectScreen", cam, 5, bikes.gameObject);
		selector.screenToShow = levels;
		LevelSelectMenuHandler lsm = With<LevelSelectMenuHandler>(levels.gameObject, h => { h.soundControl = sc; h.levelSelectScreen = levels; });
		Text("Title", levels.transform, "SELECT LEVEL", 0, 3);
		lsm.grids = new LevelGridCreator[4];
		// Grid i starts at level 1 + 10i, giving 1, 11, 21 and 31. With runs the setter at once,
		// so capturing i is read before the loop moves on.
		for (int i = 0; i < 4; i++)
			lsm.grids[i] = With<LevelGridCreator>(Make("Grid" + (i + 1), levels.transform, 0, 0.2f), g =>
			{
				g.gameData = cache;
				g.MenuHandler = lsm;
				g.levelButtonPrefab = levelButton;
				g.FirstLevelNumber = 1 + 10 * i;
				g.xSpacing = 2;
				g.ySpacing = 2.2f;
			});
		Button("Next", levels.transform, lsm, 5.4f, -3);
		Button("Prev", levels.transform, lsm, -5.4f, -3);
		BackTo(levels.transform, bikes);

		// Instructions: a tap anywhere starts the level.
		InstructionsTransition instructions = Screen<InstructionsTransition>("InstructionsScreen", cam, 5, levels.gameObject);
		lsm.instructionsScreen = instructions;
		instructions.bannerHandler = adverts;
		Text("Text", instructions.transform, "Hold GO to ride, lean to flip. Tap to start!", 0, 2);
		// A 12.8 × 5.6 button covers the screen, so a tap anywhere hits it.
		GameObject launch = Button("Instructions", instructions.transform, null, 0, -0.3f, 12.8f, 5.6f);
		LevelLauncher launcher = With<LevelLauncher>(launch, l => { l.soundControl = sc; l.screenToHide = instructions; });
		launch.GetComponent<tk2dButtonScript>().buttonHandler = launcher;
		BackTo(instructions.transform, levels);

		// The game: the level is built under it in world space; its HUD rides the camera.
		GameTransition game = Make("Game", r).AddComponent<GameTransition>();
		game.gameObject.SetActive(false);
		Screens.Add(game.gameObject);
		game.backButton = back;
		game.toShowOnBack = levels.gameObject;
		launcher.screenToShow = game;
		LevelControl control = game.lControl = game.gameObject.AddComponent<LevelControl>();
		control.soundControl = sc;
		control.bannerHandler = adverts;
		control.houseAdHandler = houseAds;
		game.cameraNode = Make("GameCameraNode", cam);
		// While the node is inactive, the HUD under it stays hidden.
		game.cameraNode.SetActive(false);

		HudHandler hud = game.hudHandle = Make("Hud", game.cameraNode.transform, 0, 0, 5).AddComponent<HudHandler>();
		// The HUD is listed so Show prints its texts and buttons.
		Screens.Add(hud.gameObject);
		Transform h = hud.transform;
		hud.LevelText = Text("Level", h, "", -5.4f, 3.2f);
		hud.TimeText = Text("Time", h, "", -5.4f, 2.8f);
		hud.scoreText = Text("Score", h, "0", 0, 3.2f);
		hud.healthBar = Make("HealthBar", h, 0, 2.8f, -0.1f).AddComponent<tk2dClippedSprite>();
		hud.healthBar.SetSprite("health_bar");
		hud.lifeSprites = new GameObject[3];
		for (int i = 0; i < 3; i++)
			hud.lifeSprites[i] = Sprite("Life" + (i + 1), h, "life", 2.5f + 0.6f * i, 3.2f, -0.1f).gameObject;
		Button("Pause", h, hud, 5.9f, 3.2f, 0.8f, 0.8f);
		StuntHandler stunts = hud.stuntHandler = With<StuntHandler>(hud.gameObject, s => { s.achievements = achievements; s.hud = hud; });
		stunts.stuntText = Text("StuntText", h, "", 0, 1.5f);
		GameObject region = hud.goStopRegion = Make("GoStop", h, 4.3f, -2.6f);
		Box(region, 3.8f, 1.8f);
		With<BikeInputHandler>(region, b =>
		{
			b.hud = hud;
			Box((b.goButton = Sprite("Go", region.transform, "go", 1, 0, -0.2f)).gameObject, 1.5f, 1.5f);
			Box((b.stopButton = Sprite("Stop", region.transform, "stop", -1, 0, -0.2f)).gameObject, 1.5f, 1.5f);
		});
		GameObject lean = Sprite("LeanSlider", h, "lean_bar", -4.3f, -2.6f).gameObject;
		Box(lean, 1.4f, 1);
		With<LeanSlider>(lean, l => { l.hud = hud; l.slider = Sprite("Knob", lean.transform, "lean_knob", 0, 0, -0.05f).gameObject; });

		// Pause layer and the return to level select.
		PauseHandler pause = control.pauseLayer = Screen<PauseHandler>("PauseLayer", cam, 3);
		pause.levelControl = control;
		pause.soundControl = sc;
		Text("Title", pause.transform, "PAUSED", 0, 1.5f);
		Button("Resume", pause.transform, pause, 0, 0);
		Button("Levels", pause.transform, pause, 0, -1);
		LevelBackHandler lbh = Make("LevelBackHandler", r).AddComponent<LevelBackHandler>();
		// This starts inactive. The pause layer holds it only as a GameObject.
		lbh.gameObject.SetActive(false);
		pause.levelBackHandler = lbh.gameObject;
		lbh.levelScene = game;
		lbh.levelControl = control;
		lbh.levelSelect = levels;
		lbh.bannerHandler = adverts;
		lbh.pauseLayer = pause.gameObject;

		// Results.
		EndLevelHandler end = control.EndLayer = Screen<EndLevelHandler>("EndLevelScreen", cam, 4);
		lbh.endLevelScreen = end.gameObject;
		Transform e = end.transform;
		end.soundControl = sc;
		end.achievements = achievements;
		end.leaderboardHandler = leaderboards;
		end.bannerHandler = adverts;
		end.gameDataCache = cache;
		end.levelControl = control;
		end.levelSelect = levels;
		end.gameTransition = game;
		end.CompleteLayer = Sprite("CompleteLayer", e, "complete_panel", 0, 0, 0.1f).gameObject;
		end.FailedLayer = Sprite("FailedLayer", e, "failed_panel", 0, 0, 0.1f).gameObject;
		end.titleText = Text("Title", e, "", 0, 2.8f);
		end.timeText = Text("Time", e, "", -1, 1.2f);
		end.scoreText = Text("Score", e, "", 1, 1.2f);
		end.starSprites = new tk2dSprite[3];
		for (int i = 0; i < 3; i++)
		{
			end.starSprites[i] = Sprite("Star" + (i + 1), e, "star_unobtained", -1.5f + 1.5f * i, 2, -0.1f);
			With<TweenScale>(end.starSprites[i].gameObject, w => { w.from = new Vector3(0.001f, 0.001f, 1); w.duration = 0.3f; });
		}
		string[] names = { "1. Restart", "2. Levels", "3. Next", "4. Achievements", "5. Leaderboards", "6. SignIn" };
		GameObject[] buttons = new GameObject[6];
		// The first three buttons form a row at x -2, 0 and 2, y -1.5. The last three form a
		// column at x 5.4, y -1.5, -2.2 and -2.9. Index 2 is "3. Next".
		for (int i = 0; i < 6; i++)
			buttons[i] = Button(names[i], e, end, i < 3 ? -2 + 2 * i : 5.4f, i < 3 ? -1.5f : -1.5f - 0.7f * (i - 3));
		end.nextLevelButton = buttons[2];
		end.GooglePlayButtons = new[] { buttons[3], buttons[4] };
		end.GooglePlayLoginButtons = new[] { buttons[5] };

		// The bike choice before the next level.
		EndBikeSelect ebs = end.endBikeSelect = Screen<EndBikeSelect>("EndBikeSelectScreen", cam, 3.5f);
		// The transition is added and wired here by hand. It has no toShowOnBack.
		ScreenTransition ebsScreen = ebs.gameObject.AddComponent<ScreenTransition>();
		ebsScreen.backButton = back;
		ebs.endBikeObject = ebsScreen;
		ebs.gameDataCache = cache;
		ebs.soundControl = sc;
		ebs.bannerHandler = adverts;
		ebs.gameTransition = game;
		Text("Title", ebs.transform, "CHOOSE YOUR BIKE", 0, 2.8f);
		ebs.glowObj = Sprite("Glow", ebs.transform, "glow", 0, 0, 0.1f).transform;
		ebs.bikeTransforms = new Transform[5];
		for (int i = 1; i <= 5; i++)
			ebs.bikeTransforms[i - 1] = Button(i + "Bike", ebs.transform, ebs, -5 + 2.5f * (i - 1), 0.3f, 2, 1.6f).transform;
		Button("NextButton", ebs.transform, ebs, 5.4f, -3);

		// The message box is added last, so Show prints it after every other screen.
		Screens.Add(msg.box);
		return root;
	}

	static void Prefab(string path, GameObject go) => Host.RegisterPrefab(path, go);

	// The prefabs, under a holder that is never activated; returns the level button.
	public static GameObject BuildPrefabs()
	{
		GameObject holder = new GameObject("Prefabs");
		// The holder is never activated, so the prefab originals never run Awake.
		holder.SetActive(false);
		Transform p = holder.transform;
		// Prefab paths are numbered 0 to 4, while the bike buttons are named 1Bike to 5Bike.
		for (int i = 0; i < 5; i++)
			Prefab("Prefabs/Bikes/Bike" + i, Bike(i, p));
		Prefab("Prefabs/DefaultSprite", Sprite("DefaultSprite", p, "").gameObject);
		GameObject terrain = Make("TerrainMesh", p);
		terrain.AddComponent<MeshFilter>();
		terrain.AddComponent<MeshRenderer>();
		Prefab("Prefabs/TerrainMesh", terrain);
		Prefab("Prefabs/EndFlag", Sprite("EndFlag", p, "flag1").gameObject);
		GameObject pickup = Sprite("PickupSprite", p, "").gameObject;
		pickup.AddComponent<SphereCollider>();
		Prefab("Prefabs/PickupSprite", pickup);

		GameObject button = Make("LevelButton", p);
		Box(button, 1.6f, 1.6f);
		button.AddComponent<tk2dButtonScript>();
		LevelButton lb = button.AddComponent<LevelButton>();
		Transform b = button.transform;
		lb.Unlocked = Sprite("Unlocked", b, "level_unlocked", 0, 0, 0.05f).gameObject;
		lb.Padlock = Sprite("Padlock", b, "padlock").gameObject;
		lb.LevelNumber = Text("Number", b, "", 0, 0.2f);
		lb.LevelTime = Text("Time", b, "", 0, -0.4f);
		lb.stars = new tk2dSprite[3];
		for (int i = 0; i < 3; i++)
			lb.stars[i] = Sprite("Star" + (i + 1), b, "star_unobtained", -0.5f + 0.5f * i, 0.7f, -0.1f);
		Prefab("Prefabs/LevelButton", button);
		return button;
	}

	// Parts hang under the body, so moving the body moves the bike. With the body at ground + 1 the
	// wheels (radius 0.35, centres 0.75 below) touch the ground and the rider does not.
	static GameObject Bike(int n, Transform parent)
	{
		GameObject bike = Make("Bike" + n, parent);
		PlayerController pc = bike.AddComponent<PlayerController>();
		// Both values are 60 + 10n, so they run from 60 for Bike0 to 100 for Bike4.
		pc.acceleration = pc.topSpeed = 60 + 10 * n;
		pc.audioSource = bike.AddComponent<AudioSource>();
		pc.audioSource.clip = new AudioClip("bikeEngine");
		pc.audioSource.loop = true;
		GameObject body = Sprite("Body", bike.transform, "bike" + n).gameObject;
		pc.body = body.AddComponent<Rigidbody>();
		Box(body, 1.4f, 0.4f, false, 1);
		Transform b = body.transform;
		GameObject rider = Sprite("Rider", b, "rider", -0.1f, 0.55f).gameObject;
		pc.riderBody = rider.AddComponent<Rigidbody>();
		Box(rider, 0.4f, 0.6f, false, 1);
		// Forks sit at x ±0.6, 0.35 below the body, jointed to it. Wheels sit 0.75 below the body,
		// jointed to the forks, making the chain body, fork, wheel.
		pc.frontFork = Joined("FrontFork", b, 0.6f, -0.35f, pc.body);
		pc.rearFork = Joined("RearFork", b, -0.6f, -0.35f, pc.body);
		pc.frontWheel = Wheel("FrontWheel", b, 0.6f, pc.frontFork);
		pc.rearWheel = Wheel("RearWheel", b, -0.6f, pc.rearFork);
		GameObject pick = Make("PickupCollider", b, 0, 0.1f);
		// The tag is on this trigger, not on the bike root or the body.
		pick.tag = "Player";
		pc.pickupCollider = Box(pick, 1.6f, 1.4f, true, 1);
		// The sensors are thin triggers under the body: the middle one at (0, -0.35), the front
		// and rear ones at (±0.75, -0.25).
		pc.middleCollisionSensor = Sensor("MiddleSensor", b, 0, -0.35f);
		pc.frontBottomCollisionSensor = Sensor("FrontBottomSensor", b, 0.75f, -0.25f);
		pc.rearBottomCollisionSensor = Sensor("RearBottomSensor", b, -0.75f, -0.25f);
		pc.dirt = Make("Dirt", b, -0.6f, -1).AddComponent<ParticleSystem>();
		// The explosion hangs from the bike root, not the body, so moving the body leaves it
		// behind. It starts hidden.
		GameObject boom = Sprite("Explosion", bike.transform, "explosion", 0, 0, -0.5f).gameObject;
		pc.explosion = boom.AddComponent<tk2dSpriteAnimator>();
		boom.SetActive(false);
		return bike;
	}

	static Transform Joined(string name, Transform body, float x, float y, Rigidbody to)
	{
		GameObject go = Make(name, body, x, y);
		go.AddComponent<Rigidbody>();
		go.AddComponent<ConfigurableJoint>().connectedBody = to;
		return go.transform;
	}

	static Transform Wheel(string name, Transform body, float x, Transform fork)
	{
		// The wheel joins the fork's Rigidbody, so the fork must be made with Joined first.
		Transform w = Joined(name, body, x, -0.75f, fork.GetComponent<Rigidbody>());
		w.gameObject.AddComponent<SphereCollider>().radius = 0.35f;
		w.gameObject.AddComponent<tk2dSprite>().SetSprite("wheel");
		return w;
	}

	static CollisionCount Sensor(string name, Transform body, float x, float y)
	{
		GameObject go = Make(name, body, x, y);
		Box(go, 0.2f, 0.1f, true, 1);
		return go.AddComponent<CollisionCount>();
	}
}
