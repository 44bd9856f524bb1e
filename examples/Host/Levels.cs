using UnityEngine;

/// <summary>
/// The five levels the game names, built as the player app's scenes build them: the objects, the
/// inspector values, and blank placeholder assets named after what they stand for.
/// </summary>
public static class Levels
{
	/// <summary>
	/// The camera looks straight down from this height. GameManager then puts the rack holder at
	/// 75% of it and quarter scale, which shows it at 24 px per unit on the 1280 px high screen:
	/// the 2-unit rack spacing matches CPlayer.handRect's 48 px per tile.
	/// </summary>
	const float CameraHeight = 46f;

	public static void Register()
	{
		Level("Intro", Intro);
		Level("Game", Game);
		Level("Settings", Settings);
		Level("Instructions", Instructions);
		Level("About", About);
	}

	/// <summary>
	/// Registers a level that announces itself ("[level] Game") as it is built.
	/// </summary>
	static void Level(string name, System.Action build)
	{
		PlayerLoop.RegisterLevel(name, () =>
		{
			PlayerLoop.Print("[level] " + name);
			build();
		});
	}

	static void Intro()
	{
		MainCamera(null);
		PlayIntroSound intro = (PlayIntroSound)new GameObject("Intro").AddComponent(typeof(PlayIntroSound));
		intro.MyLogoTexture = Asset<Texture2D>("MyLogoTexture");
		intro.CustomText = new GUIStyle();
		intro.versionType = VersionType.Lite;
		intro.appStore = AppStore.Amazon;
		intro.licenseCheck = LicenseCheck.None;
	}

	static void Game()
	{
		GameObject board = new GameObject("Board");
		CBoard cBoard = (CBoard)board.AddComponent(typeof(CBoard));
		cBoard.tilePrefab = TilePrefab();
		cBoard.stackPrefab = StackPrefab();
		// The human's rack sits at 0.78 of -tableHeight/2; 62 puts it 60 px above the bottom edge.
		cBoard.tableWidth = 22;
		cBoard.tableHeight = 62;
		cBoard.stackPosOffset = new Vector2(0, 1.5f);

		GameObject depot = new GameObject("Chain");
		depot.transform.parent = board.transform;
		((ChainControl)depot.AddComponent(typeof(ChainControl))).maxRadius = 12;
		cBoard.Chain = new CChain();
		cBoard.Chain.chainDepo = depot;
		cBoard.Chain.upPtn = new CPattern();
		cBoard.Chain.rightPtn = new CPattern();
		cBoard.Chain.downPtn = new CPattern();
		cBoard.Chain.leftPtn = new CPattern();
		cBoard.Chain.compDistance = 8;
		cBoard.Chain.adjustEpsilonMultiplier = 4;

		CIndicators indicators = (CIndicators)board.AddComponent(typeof(CIndicators));
		indicators.indicatorValues = new CIndicatorValues[] { Indicator("FirstIndicator", 10, 10), Indicator("ChainIndicator", 1, 2), Indicator("ChainIndicator", 1, 2) };

		GameObject mesa = new GameObject("Mesa");
		mesa.transform.parent = board.transform;
		Quad(mesa, "Mesa", new Vector3(0, -0.2f, 0), 40, 70);
		Quad(mesa, "Logo", new Vector3(0, -0.19f, 12), 8, 4);

		// The racks and the stack are laid out relative to this holder while it stands 8.5 up the
		// board: the computers' racks keep that offset (the human's rack is reset to 0), so the
		// opposite rack shows below the navigation bar and the stack right of the human's rack.
		GameObject players = new GameObject("Players");
		players.transform.position = new Vector3(0, 0, 8.5f);

		GameObject managerObj = new GameObject("GameManager");
		GameManager manager = (GameManager)managerObj.AddComponent(typeof(GameManager));
		manager.gameBoard = board;
		manager.playersArray = players.transform;
		manager.newGameClip = Asset<AudioClip>("newGameClip");
		manager.gameOverClip = Asset<AudioClip>("gameOverClip");
		manager.tileToPlaceClip = Asset<AudioClip>("tileToPlaceClip");
		manager.turnClip = Asset<AudioClip>("turnClip");
		manager.doublePlaceClip = Asset<AudioClip>("doublePlaceClip");
		DominoAssets assets = (DominoAssets)managerObj.AddComponent(typeof(DominoAssets));
		assets.tileSets = Materials("", "White", "Mixed", "Black", "Wood", "Fancy");
		assets.darkTileSets = Materials("Dark", "White", "Mixed", "Black", "Wood", "Fancy");
		assets.pips = Materials("", "pips0", "pips1", "pips2", "pips3", "pips4", "pips5", "pips6", "pips7", "pips8", "pips9");
		assets.darkPips = Materials("", "darkPips0", "darkPips1", "darkPips2", "darkPips3", "darkPips4", "darkPips5", "darkPips6", "darkPips7", "darkPips8", "darkPips9");
		assets.logo = Asset<Material>("Logo");
		assets.tables = Materials("", "Maple", "Mahogany", "Cloth", "Ebony", "Leather");
		managerObj.AddComponent(typeof(AudioSource));
		Navigation(managerObj);
		GUIGame gui = (GUIGame)managerObj.AddComponent(typeof(GUIGame));
		gui.skinLeft = Asset<GUISkin>("skinLeft");
		gui.skinRight = Asset<GUISkin>("skinRight");
		gui.skinRest = Asset<GUISkin>("skinRest");
		gui.TitleText = new GUIStyle();
		gui.CustomText = new GUIStyle();
		gui.showInstructionsTexture = Asset<Texture2D>("showInstructionsTexture");

		((TrialControl)new GameObject("TrialControl").AddComponent(typeof(TrialControl))).board = cBoard;
		MainCamera(board.transform);
		GameObject light = new GameObject("Directional light");
		light.transform.position = new Vector3(0, 30, 0);
		light.transform.eulerAngles = new Vector3(50, 330, 0);
		((Light)light.AddComponent(typeof(Light))).shadows = LightShadows.Soft;
		light.AddComponent(typeof(ShadowControl));
	}

	static void Settings()
	{
		GUISettingss settings = (GUISettingss)Page().AddComponent(typeof(GUISettingss));
		settings.skinLeft = Asset<GUISkin>("skinLeft");
		settings.skinCenter = Asset<GUISkin>("skinCenter");
		settings.skinRight = Asset<GUISkin>("skinRight");
		settings.skinAlone = Asset<GUISkin>("skinAlone");
		settings.skinTop = Asset<GUISkin>("skinTop");
		settings.skinMiddle = Asset<GUISkin>("skinMiddle");
		settings.skinBottom = Asset<GUISkin>("skinBottom");
		settings.skinRest = Asset<GUISkin>("skinRest");
		settings.clearTileMaterial = Asset<Material>("clearTileMaterial");
		settings.darkTileMaterial = Asset<Material>("darkTileMaterial");
	}

	static void Instructions()
	{
		GUIInstructions instructions = (GUIInstructions)Page().AddComponent(typeof(GUIInstructions));
		instructions.CustomTextBox = new GUIStyle();
		instructions.skinrest = Asset<GUISkin>("skinrest");
		instructions.skinFlags = new GUISkin[6];
		for (int i = 0; i < 6; i++)
			instructions.skinFlags[i] = Asset<GUISkin>("skinFlags" + i);
		instructions.platformType = PlatformType.Mobile;
	}

	static void About()
	{
		GUIAbout about = (GUIAbout)Page().AddComponent(typeof(GUIAbout));
		about.CustomText = new GUIStyle();
		about.TitleText = new GUIStyle();
		about.quabeTixLogo = Asset<Texture2D>("quabeTixLogo");
		about.GameLogo = Asset<Texture2D>("GameLogo");
		about.skinrest = Asset<GUISkin>("skinrest");
	}

	/// <summary>
	/// A menu level: the camera and a "GUI" object with the navigation bar.
	/// </summary>
	static GameObject Page()
	{
		MainCamera(null);
		GameObject gui = new GameObject("GUI");
		Navigation(gui);
		return gui;
	}

	static void Navigation(GameObject go)
	{
		GUINavegation nav = (GUINavegation)go.AddComponent(typeof(GUINavegation));
		nav.skinleft = Asset<GUISkin>("skinleft");
		nav.skincenter = Asset<GUISkin>("skincenter");
		nav.skinright = Asset<GUISkin>("skinright");
		nav.skinalone = Asset<GUISkin>("skinalone");
		nav.skinquit = Asset<GUISkin>("skinquit");
		nav.CustomText = new GUIStyle();
	}

	/// <summary>
	/// Straight above the board, looking down: x to the right and z up the screen.
	/// </summary>
	static void MainCamera(Transform target)
	{
		GameObject go = new GameObject("Main Camera");
		go.transform.position = new Vector3(0, CameraHeight, 0);
		go.transform.eulerAngles = new Vector3(90, 0, 0);
		go.AddComponent(typeof(Camera));
		if (target != null)
			((CameraControl)go.AddComponent(typeof(CameraControl))).target = target;
	}

	static GameObject TilePrefab()
	{
		GameObject tile = Box("Tile");
		tile.AddComponent(typeof(AudioSource));
		tile.AddComponent(typeof(CTile));
		TileControl control = (TileControl)tile.AddComponent(typeof(TileControl));
		control.placedClip = Asset<AudioClip>("placedClip");
		control.slideClip = Asset<AudioClip>("slideClip");
		return PlayerLoop.MakePrefab(tile);
	}

	static GameObject StackPrefab()
	{
		GameObject stack = Box("Stack");
		stack.AddComponent(typeof(StackControl));
		return PlayerLoop.MakePrefab(stack);
	}

	/// <summary>
	/// A domino-sized box, 1 x 0.3 x 2 (x, y, z), with its collider.
	/// </summary>
	static GameObject Box(string name)
	{
		GameObject go = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
		Vector3 h = new Vector3(0.5f, 0.15f, 1f);
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[]
		{
			new Vector3(-h.x, -h.y, -h.z), new Vector3(h.x, -h.y, -h.z), new Vector3(h.x, h.y, -h.z), new Vector3(-h.x, h.y, -h.z),
			new Vector3(-h.x, -h.y, h.z), new Vector3(h.x, -h.y, h.z), new Vector3(h.x, h.y, h.z), new Vector3(-h.x, h.y, h.z)
		};
		mesh.triangles = new int[] { 0, 2, 1, 0, 3, 2, 4, 5, 6, 4, 6, 7, 0, 1, 5, 0, 5, 4, 3, 7, 6, 3, 6, 2, 0, 4, 7, 0, 7, 3, 1, 2, 6, 1, 6, 5 };
		mesh.RecalculateNormals();
		((MeshFilter)go.GetComponent(typeof(MeshFilter))).mesh = mesh;
		((BoxCollider)go.AddComponent(typeof(BoxCollider))).size = h * 2;
		return go;
	}

	/// <summary>
	/// A flat w x h quad lying on the board plane, as a child of parent.
	/// </summary>
	static void Quad(GameObject parent, string name, Vector3 position, float w, float h)
	{
		GameObject go = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { new Vector3(-w / 2, 0, -h / 2), new Vector3(-w / 2, 0, h / 2), new Vector3(w / 2, 0, h / 2), new Vector3(w / 2, 0, -h / 2) };
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		mesh.RecalculateNormals();
		((MeshFilter)go.GetComponent(typeof(MeshFilter))).mesh = mesh;
		go.transform.parent = parent.transform;
		go.transform.localPosition = position;
	}

	static CIndicatorValues Indicator(string material, float width, float height)
	{
		CIndicatorValues values = new CIndicatorValues();
		values.material = Asset<Material>(material);
		values.width = width;
		values.height = height;
		return values;
	}

	/// <summary>
	/// Placeholder materials named name + suffix, e.g. "WhiteDark".
	/// </summary>
	static Material[] Materials(string suffix, params string[] names)
	{
		Material[] materials = new Material[names.Length];
		for (int i = 0; i < names.Length; i++)
			materials[i] = Asset<Material>(names[i] + suffix);
		return materials;
	}

	/// <summary>
	/// A blank placeholder asset carrying only its name.
	/// </summary>
	static T Asset<T>(string name) where T : Object, new()
	{
		T asset = new T();
		asset.name = name;
		return asset;
	}
}
