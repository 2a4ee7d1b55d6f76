// The host's part of Unity's scenes: each level's objects built in code, with only what the scripts' fields and
// look-ups name. Missing art is a blank placeholder (an AudioClip or AnimationClip with just a name).
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Water;

/// <summary>
/// Builds each level's objects in code and sets the scripts' public fields directly, in place of
/// references an editor scene would hold. build chooses a level by name; make creates, parents and
/// fills an object, and add, panel, field and thing wrap it for common shapes. aa is created only
/// when none exists, because it outlives level loads. The menu scene creates the menu's panels,
/// input fields, option groups and a game-button template. The main scene places managers, a
/// terrain with a 2×2 texture map, two players, a zombie and its ragdoll, a car, props and water at
/// fixed positions.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Main replaces this with the started site's URL before any level is built. The menu's URL
	/// fields are built from it when the scene is made, so a later change does not reach them.
	/// </summary>
	public static string siteUrl = "http://127.0.0.1:1/";
	/// <summary>
	/// SoundManager.playSound finds clips by these names. A name that is not here logs "no sound"
	/// and plays nothing.
	/// </summary>
	static readonly string[] sounds = { "buttonClick", "purchaseSuccess", "purchaseFail", "meleeHit", "zombieHit", "zombiegothit1", "zombiegothit2",
		"punchLeft", "punchRight", "gunshot-rifle", "gunshot-pistol" };

	/// <summary>
	/// An unknown name only logs. mainmenu gets aa and one mainMenu object.
	/// </summary>
	public static void build(string name) {
		switch (name) {
		case "menu": menuScene(); break;
		case "mainmenu": keptAa(); make("mainMenu", null, typeof(mainMenu)); break;
		case "main": mainScene(); break;
		default: Debug.Log("No scene " + name); break;
		}
	}

	/// <summary>
	/// SetParent with false keeps the local values, so a new child sits at its parent's origin.
	/// Components are added in list order, and a type listed twice is added twice; car1 relies on
	/// this for its two AudioSources.
	/// </summary>
	public static GameObject make(string name, Transform parent, params Type[] components) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}
	/// <summary>
	/// Returns the component of that type from the new object.
	/// </summary>
	static T add<T>(string name, Transform parent) where T : Component { return make(name, parent, typeof(T)).GetComponent<T>(); }
	/// <summary>
	/// Inactive by default, so the menu's panels start hidden and find and look skip them until
	/// something activates them.
	/// </summary>
	static GameObject panel(string name, Transform parent, bool active = false) { GameObject go = make(name, parent); go.SetActive(active); return go; }
	/// <summary>
	/// Text and InputField sit on one object: the menu gets the Text, while the type command sets
	/// the InputField's text.
	/// </summary>
	static Text field(string name, Transform parent) { return make(name, parent, typeof(Text), typeof(InputField)).GetComponent<Text>(); }
	/// <summary>
	/// A blank asset that carries only a name, enough for anything that looks clips or textures up
	/// by name.
	/// </summary>
	static T clip<T>(string name) where T : UnityEngine.Object, new() { return new T { name = name }; }

	// aa is kept across levels, so a level loaded from another already has it.
	static void keptAa() { if (UnityEngine.Object.FindObjectOfType(typeof(aa)) == null) make("aa", null, typeof(aa)); }

	/// <summary>
	/// One blank AudioClip for each name in sounds, in that order.
	/// </summary>
	static void soundManager() {
		add<SoundManager>("SoundManager", null).clips = Array.ConvertAll(sounds, s => clip<AudioClip>(s));
	}

	/// <summary>
	/// keptAa runs first, so aa exists before the menu's scripts start.
	/// </summary>
	static void menuScene() {
		keptAa();
		soundManager();
		menu m = add<menu>("menu", null);
		// The level the menu loads next.
		m.loadLev = "main";
		m.PHPgetNewsURL = siteUrl + "getNews.php";
		m.PHPcheckCouponURL = siteUrl + "checkcoupon.php";
		m.cameraHud = add<Camera>("cameraHud", null);
		m.blackScreen = make("blackScreen", null);
		m.loadingScreen = panel("loadingScreen", null);
		m.hintText = make("hintText", m.loadingScreen.transform, typeof(Text));
		Transform ui = (m.menuUI = make("menuUI", null)).transform;

		m.panelFrontPage = panel("panelFrontPage", ui, true);
		Transform front = m.panelFrontPage.transform;
		m.txtPlayerName = field("txtPlayerName", front);
		m.txtZcoinBalance = add<Text>("txtZcoinBalance", front);
		m.txtNews = add<Text>("txtNews", front);
		m.txtThanks = add<Text>("txtThanks", front);
		m.btnMenuMulti = make("btnMenuMulti", front, typeof(Button));
		// The multiplayer button starts not interactable, so press reports it until something
		// enables it. Its click passes the button's own name to tapUIbutton.
		m.btnMenuMulti.GetComponent<Button>().interactable = false;
		m.btnMenuMulti.GetComponent<Button>().onClick.AddListener(() => m.tapUIbutton("btnMenuMulti"));
		m.btnMenuFree = make("btnMenuFree", front);
		m.networkSpinner = make("networkSpinner", front);

		m.panelMulti = panel("panelMulti", ui);
		m.panelActiveGames = panel("panelActiveGames", m.panelMulti.transform);
		m.txtActiveGamesTitle = add<Text>("txtActiveGamesTitle", m.panelActiveGames.transform);
		// The field holds the transform of an object named activeGamesList, which is not the
		// field's own name.
		m.activeGamesContainer = make("activeGamesList", m.panelActiveGames.transform).transform;
		m.panelCreateGame = panel("panelCreateGame", m.panelMulti.transform);
		m.txtNewGameName = field("txtNewGameName", m.panelCreateGame.transform);
		m.panelJoinRandom = panel("panelJoinRandom", m.panelMulti.transform);
		// the game button's prefab, kept out of the scene under an inactive holder
		m.btnActiveGame = make("btnActiveGame", panel("prefabs", null).transform, typeof(Button));
		add<Text>("txtGameName", m.btnActiveGame.transform);
		add<Text>("txtPlayerCount", m.btnActiveGame.transform);

		m.panelSolo = panel("panelSolo", ui);
		m.panelShop = panel("panelShop", ui);
		m.panelShopItems = panel("panelShopItems", m.panelShop.transform);
		// Eight marks: index i holds chkShop(i+1), so chkShop1 is at index 0.
		m.shopCheckMarks = new GameObject[8];
		for (int i = 0; i < 8; i++) m.shopCheckMarks[i] = make("chkShop" + (i + 1), m.panelShopItems.transform);
		m.panelShopCoupon = panel("panelShopCoupon", m.panelShop.transform);
		m.txtCouponCode = field("txtCouponCode", m.panelShopCoupon.transform);
		m.txtCouponMessage = add<Text>("txtCouponMessage", m.panelShopCoupon.transform);
		m.chkCouponVerified = make("chkCouponVerified", m.panelShopCoupon.transform);

		m.panelReward = panel("panelReward", ui);
		m.panelEarnedZcoins = panel("panelEarnedZcoins", m.panelReward.transform);
		m.txtEarnedZcoins = make("txtEarnedZcoins", m.panelEarnedZcoins.transform, typeof(Text));
		m.panelFree = panel("panelFree", ui);
		m.panelFreeZcoins = panel("panelFreeZcoins", m.panelFree.transform);
		m.panelDialog = panel("panelDialog", ui);
		m.txtDialog = make("txtDialog", m.panelDialog.transform, typeof(Text));

		m.panelSettings = panel("panelSettings", ui);
		Transform settings = m.panelSettings.transform;
		// The arguments after the parent are the default button, then every button of the group;
		// quality starts at btnQuality2.
		m.panelSettingsQuality = radio(m, "panelSettingsQuality", settings, "btnQuality2", "btnQuality1", "btnQuality2", "btnQuality3");
		m.panelSettingsSens = radio(m, "panelSettingsSens", settings, "btnSens2", "btnSens1", "btnSens2", "btnSens3");
		m.panelSettingsNoclip = radio(m, "panelSettingsNoclip", settings, "btnNoclipOff", "btnNoclipOff", "btnNoclipOn");
		m.txtzkills = field("txtzkills", settings);
		m.txtpkills = field("txtpkills", settings);

		// One child with a Renderer for each wearable or held item, named with aa's item names.
		m.menuplayer = make("menuplayer", null, typeof(hudPlayer));
		foreach (string item in new[] { "head-cap", "face-mask", "tops-jacket", "legs-jeans", "feet-boots", "hand-machete", "hand-gunm24", "hand-rollingpin" })
			make(item, m.menuplayer.transform, typeof(Renderer));
	}

	// An option group whose buttons, as in the UI, both tell the menu and select themselves.
	static GameObject radio(menu m, string name, Transform parent, string defaultValue, params string[] buttons) {
		// The group's Start selects defaultValue only if no button has set a value before it.
		RadioButtons group = add<RadioButtons>(name, parent);
		group.defaultValue = defaultValue;
		foreach (string b in buttons) {
			// Each listener captures its own button name.
			string bn = b;
			// tapUIbutton runs first. ForceToValue then makes the pressed button not interactable,
			// so pressing it again prints "not interactable".
			add<Button>(bn, group.transform).onClick.AddListener(() => { m.tapUIbutton(bn); group.ForceToValue(bn); });
		}
		return group.gameObject;
	}

	/// <summary>
	/// The tag, a layer looked up by name, then the world position. The position is set after
	/// parenting, so a child such as hand-machete ends at (0.5, 1, 0.5) in world space.
	/// </summary>
	static GameObject thing(string name, string tag, string layer, Vector3 pos, Transform parent, params Type[] components) {
		GameObject go = make(name, parent, components);
		go.tag = tag;
		go.layer = LayerMask.NameToLayer(layer);
		go.transform.position = pos;
		return go;
	}

	static void mainScene() {
		make("GameManager", null, typeof(GameManager));
		make("PlayerManager", null, typeof(PlayerManager), typeof(PhotonView));
		make("ZombieManager", null, typeof(ZombieManager));
		soundManager();
		make("FocusMan", null, typeof(FocusMan));
		add<Camera>("Main Camera", null).transform.position = new Vector3(0, 5, -10);

		// GetTerrainTexture sits on the terrain, so its instance property finds this one.
		GameObject terrain = thing("Terrain", "Untagged", "terrain", Vector3.zero, null, typeof(Terrain), typeof(GetTerrainTexture));
		// A 100 × 20 × 100 terrain with a 2 × 2 alphamap of 3 layers, where each cell is all one
		// texture. A point at x 60, z 20 falls in cell x 1, z 0, which is road, so textureAtPoint
		// names ConcreteSand.
		TerrainData data = new TerrainData { size = new Vector3(100, 20, 100), alphamaps = new float[2, 2, 3] };
		// Layers 0, 1 and 2 are grass, rock and road. These names are what textureAtPoint returns.
		data.splatPrototypes = Array.ConvertAll(new[] { "grassOp", "rocknew", "ConcreteSand" }, n => new SplatPrototype { texture = clip<Texture2D>(n) });
		// west half grass, north-east rock, south-east road
		data.alphamaps[0, 0, 0] = data.alphamaps[1, 0, 0] = data.alphamaps[1, 1, 1] = data.alphamaps[0, 1, 2] = 1;
		terrain.GetComponent<Terrain>().terrainData = data;

		// The particle systems and decals are children of DamageMan, and its fields point at them.
		DamageMan dm = make("DamageMan", null, typeof(DamageMan), typeof(PhotonView)).GetComponent<DamageMan>();
		Transform dt = dm.transform;
		dm.PSbloodSpurt = add<ParticleSystem>("PSbloodSpurt", dt);
		dm.PSbloodSpurtZombie = add<ParticleSystem>("PSbloodSpurtZombie", dt);
		dm.PSterrainSpurtGrass = add<ParticleSystem>("PSterrainSpurtGrass", dt);
		dm.PSterrainSpurtRock = add<ParticleSystem>("PSterrainSpurtRock", dt);
		dm.PSterrainSpurtRoad = add<ParticleSystem>("PSterrainSpurtRoad", dt);
		dm.PSbulletDebris = add<ParticleSystem>("PSbulletDebris", dt);
		dm.PSgunshotSmoke = add<ParticleSystem>("PSgunshotSmoke", dt);
		dm.decalTerrainGrass = make("decalTerrainGrass", dt, typeof(Renderer));
		dm.decalBulletHole = make("decalBulletHole", dt, typeof(Renderer));

		DayNightMan dn = make("DayNightMan", null, typeof(DayNightMan), typeof(uSkyManager), typeof(PhotonView), typeof(AudioSource)).GetComponent<DayNightMan>();
		// The sky manager is the component on the same object.
		dn.m_uSkyManager = dn.GetComponent<uSkyManager>();
		dn.dayMultiplier = 0.01f;
		dn.nightMultiplier = 0.03f;
		dn.sunsetMultiplier = 0.005f;

		make("RDMan", null, typeof(RDMan), typeof(PhotonView));
		// Three ragdolls, each with its root and a spine Rigidbody, a zombieTarget 1 unit above
		// the root, and a separate deadplayer marker. They all share the name ragdoll, so finding
		// one by name gets the first unless an index is given, as press allows.
		for (int i = 0; i < 3; i++) {
			GameObject rd = thing("ragdoll", "playerRD", "Default", Vector3.zero, null, typeof(RDscript), typeof(Rigidbody));
			make("spine", rd.transform, typeof(Rigidbody));
			rd.GetComponent<RDscript>().zombieTarget = make("zombieTarget", rd.transform);
			rd.GetComponent<RDscript>().zombieTarget.transform.localPosition = new Vector3(0, 1, 0);
			thing("marker", "deadplayer", "Default", Vector3.zero, null, typeof(deadplayer));
		}

		// GameManager.Start looks up "playerID" plus the local player's ID, so these names must
		// keep that form. p1 is owned by ID 1.
		GameObject p1 = thing("playerID1", "Player", "player", Vector3.zero, null, typeof(PhotonView), typeof(LocalPlayerMove), typeof(basicMove),
			typeof(CharacterController), typeof(Animation), typeof(BoxCollider));
		p1.GetComponent<PhotonView>().ownerId = 1;
		p1.GetComponent<basicMove>().walkAnimation = clip<AnimationClip>("walk");
		p1.GetComponent<basicMove>().walkSpeed = 3;
		// The machete is a trigger collider with meleeTrigger, childed to p1.
		thing("hand-machete", "Untagged", "Default", new Vector3(0.5f, 1, 0.5f), p1.transform, typeof(meleeTrigger), typeof(BoxCollider))
			.GetComponent<BoxCollider>().isTrigger = true;
		// A second player owned by ID 2, with a carcollider child on the playercarcollider layer
		// at the same place.
		GameObject p2 = thing("playerID2", "Player", "player", new Vector3(10, 0, 0), null, typeof(PhotonView), typeof(BoxCollider));
		p2.GetComponent<PhotonView>().ownerId = 2;
		thing("carcollider", "Untagged", "playercarcollider", new Vector3(10, 0, 0), p2.transform, typeof(BoxCollider));

		// The zombie's health starts at ZombieProps' 1000. Its blood splat point sits 1.5 units
		// above it.
		GameObject z = thing("zombie1", "zombie", "zombie", new Vector3(0, 0, 10), null, typeof(ZombieProps), typeof(zombieNav), typeof(BoxCollider));
		z.GetComponent<ZombieProps>().bloodSplatPoint = make("bloodSplatPoint", z.transform).transform;
		z.GetComponent<ZombieProps>().bloodSplatPoint.localPosition = new Vector3(0, 1.5f, 0);
		// A separate ragdoll root with no body of its own. Its legs and head are the only
		// Rigidbodies that hitRagDoll pushes.
		Transform zrd = thing("zombieRD1", "Untagged", "Default", new Vector3(5, 0, 10), null).transform;
		thing("legs", "Untagged", "zombieRD", new Vector3(5, 0.5f, 10), zrd, typeof(Rigidbody), typeof(BoxCollider));
		thing("head", "Untagged", "zombieRD", new Vector3(5, 1.5f, 10), zrd, typeof(Rigidbody), typeof(BoxCollider));
		thing("crate", "prop-wood", "staticobjects", new Vector3(-5, 0, 10), null);

		// Two AudioSources: the first gets the motor clip and the second nofuel, in the order
		// GetComponents returns them.
		GameObject car = thing("car1", "car", "vehicles", new Vector3(-10, 0, 0), null, typeof(Rigidbody), typeof(AudioSource), typeof(AudioSource),
			typeof(PhotonView), typeof(BoxCollider), typeof(carEffects));
		car.GetComponent<PhotonView>().ownerId = 1;
		AudioSource[] sources = car.GetComponents<AudioSource>();
		sources[0].clip = clip<AudioClip>("motor");
		sources[1].clip = clip<AudioClip>("nofuel");
		carEffects ce = car.GetComponent<carEffects>();
		ce.lights = make("lights", car.transform);
		ce.leftSmoke = add<ParticleSystem>("leftSmoke", car.transform);
		ce.rightSmoke = add<ParticleSystem>("rightSmoke", car.transform);
		ce.wheelFrontLeft = make("wheelFrontLeft", car.transform).transform;
		ce.wheelFrontRight = make("wheelFrontRight", car.transform).transform;
		ce.wheelBackLeft = make("wheelBackLeft", car.transform).transform;
		ce.wheelBackRight = make("wheelBackRight", car.transform).transform;
		thing("vehicledriver", "Untagged", "vehicledriver", new Vector3(-10, 1, 0), car.transform, typeof(BoxCollider));
		// car1 is index 0, so getCarNumber("car1") is 0, and getPlayerIDdriver(0) gives owner 1
		// while its carEffects is active.
		add<VehicleMan>("VehicleMan", null).cars = new[] { car };

		// The enemy's target is the first player.
		thing("enemy", "Untagged", "Default", new Vector3(0, 0, -30), null, typeof(EnemyAI)).GetComponent<EnemyAI>().target = p1;
		thing("obstacle", "Obstacles", "staticobjects", new Vector3(3, 0, -20), null, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(4, 2, 2);

		GameObject water = make("water", null, typeof(PlanarReflection), typeof(WaterBase));
		make("WaterTile", water.transform, typeof(WaterTile), typeof(Renderer));
	}
}
