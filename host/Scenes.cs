/*
 * Builds each scene's objects from code when Engine.LoadScene calls Build through
 * Engine.SceneBuilder, before the engine wakes the new roots. The helpers stack: Make places and
 * parents an object, Quad adds a renderer whose own material carries a 1x1 texture known only by
 * its name, Button adds a collider, a ButtonState and a second texture, and Prefab marks a whole
 * tree so it stays out of play until copied. BuildMenu, BuildLevels and BuildGamePlay each lay out
 * a camera and visible objects, then fill a controller's fields with prefabs, textures and clips
 * that are identified only by name.
 */
using UnityEngine;

/// <summary>
/// Builds the Menu, Levels and GamePlay scenes with their prefabs, as the engine loads them.
/// Art is a named blank texture; sounds are named clips.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Any name other than Menu or Levels builds GamePlay, so an unknown scene name still gives the
	/// game scene.
	/// </summary>
	public static void Build(string name)
	{
		if (name == "Menu")
			BuildMenu();
		else if (name == "Levels")
			BuildLevels();
		else
			BuildGamePlay();
	}

	/// <summary>
	/// position is an offset from the parent's world position, not a world position. For example,
	/// CloseButton at (6, 3, -0.1) under the menu's help screen at (0, 0, -2) ends up at (6, 3,
	/// -2.1).
	/// </summary>
	static GameObject Make(string name, Vector3 position, Vector3 scale, GameObject parent = null, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = (parent ? parent.transform.position : Vector3.zero) + position;
		go.transform.localScale = scale;
		if (parent)
			go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// The pixel content is never set; the name is what Commands.Show prints and what tells one
	/// texture from another.
	/// </summary>
	static Texture2D Texture(string name)
	{
		return new Texture2D(1, 1) { name = name };
	}

	/// <summary>
	/// Each call makes a new Material, so quads share a material only where a caller later assigns
	/// one, as the villain does with the atlas.
	/// </summary>
	static GameObject Quad(string name, Vector3 position, Vector3 scale, string texture, GameObject parent = null)
	{
		GameObject go = Make(name, position, scale, parent);
		Material material = new Material(name);
		material.mainTexture = Texture(texture);
		go.AddComponent<Renderer>().sharedMaterial = material;
		return go;
	}

	/// <summary>
	/// The unpressed texture is named after the button and the pressed one defaults to the name
	/// plus "Pressed", so PlayButton gets PlayButtonPressed; SoundButton passes "SoundOn" instead.
	/// The "Button" tag is what the controllers' raycasts look for.
	/// </summary>
	static ButtonState Button(string name, Vector3 position, Vector3 scale, GameObject parent = null, string texture2 = null)
	{
		GameObject go = Quad(name, position, scale, name, parent);
		go.tag = "Button";
		go.AddComponent<BoxCollider>();
		ButtonState state = go.AddComponent<ButtonState>();
		state.m_texture1 = go.renderer.sharedMaterial.mainTexture;
		state.m_texture2 = Texture(texture2 ?? name + "Pressed");
		return state;
	}

	static TextMesh Text(string name, Vector3 position, string text, GameObject parent = null)
	{
		TextMesh mesh = Make(name, position, Vector3.one, parent).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// The "MainCamera" tag marks this camera as the scene's main one; each scene builds exactly
	/// one.
	/// </summary>
	static GameObject Camera(float z)
	{
		GameObject camera = Make("Main Camera", new Vector3(0, 0, z), Vector3.one, null, "MainCamera");
		camera.AddComponent<Camera>();
		return camera;
	}

	/// <summary>
	/// Marks the whole tree and hands the same object back, so it can be stored in a controller
	/// field in one expression.
	/// </summary>
	static GameObject Prefab(GameObject go)
	{
		Engine.MakePrefab(go);
		return go;
	}

	/// <summary>
	/// Each call builds a separate prefab; the menu places it at z -2 and the game scene at the
	/// origin.
	/// </summary>
	static GameObject HelpScreen(Vector3 position)
	{
		GameObject help = Quad("HelpScreen", position, new Vector3(34, 20, 0), "HelpScreen");
		help.AddComponent<BoxCollider>();
		help.AddComponent<HelpScreenController>().m_buttonAudioClip = new AudioClip("ButtonClick");
		Button("CloseButton", new Vector3(6, 3, -0.1f), Vector3.one, help);
		return Prefab(help);
	}

	/// <summary>
	/// The camera at z -10 looks at objects on the z 0 plane. The names PlayButton and HelpButton
	/// are the ones MenuController compares on release.
	/// </summary>
	static void BuildMenu()
	{
		Camera(-10);
		Text("Title", new Vector3(0, 3, 0), "Sling");
		Button("PlayButton", new Vector3(0, 0, 0), new Vector3(3, 1.5f, 1));
		Button("HelpButton", new Vector3(0, -2.5f, 0), new Vector3(3, 1.5f, 1));
		MenuController menu = Make("MenuController", Vector3.zero, Vector3.one, null, "MenuController").AddComponent<MenuController>();
		menu.m_buttonAudioClip = new AudioClip("ButtonClick");
		menu.m_helpScreenPrefab = HelpScreen(new Vector3(0, 0, -2));
	}

	static void BuildLevels()
	{
		Camera(-10);
		Text("Title", new Vector3(0, 4.5f, 0), "Choose a level");
		// The controller is found by its tag, so the tag must stay "LevelsController".
		LevelsController levels = Make("LevelsController", Vector3.zero, Vector3.one, null, "LevelsController").AddComponent<LevelsController>();
		levels.m_buttonAudioClip = new AudioClip("ButtonClick");
		levels.m_completedImage = Texture("LevelCompleted");
		levels.m_incompleteImage = Texture("LevelOpen");
		levels.m_lockedImage = Texture("LevelLocked");
		levels.m_emptyStar = Texture("StarEmpty");
		levels.m_fullStar = Texture("StarFull");
		// Equals the 18-unit width of each page quad.
		levels.m_distanceBetweenLevelScreens = 18;
		levels.m_levelImages = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject page = Quad("LevelPage" + (i + 1), Vector3.zero, new Vector3(18, 6, 1), "LevelPage");
			page.AddComponent<BoxCollider>();
			// Ten buttons per page, in five columns and two rows.
			for (int j = 0; j < 10; j++)
			{
				// Column is j % 5 and row is j / 5, three units apart. For j = 7: column 2 gives x
				// = -6 + 6 = 0 and row 1 gives y = 1.5 - 3 = -1.5.
				ButtonState button = Button("Button" + (j + 1), new Vector3(-6 + 3 * (j % 5), 1.5f - 3 * (j / 5), -0.2f), new Vector3(2, 2, 1), page);
				LevelButton text = button.gameObject.AddComponent<LevelButton>();
				text.m_frontTextMesh = Text("Text", new Vector3(0, 0, -0.1f), "", button.gameObject);
				// The shadow sits 0.05 right and down of the front text and 0.05 farther from the
				// camera, so the front text is drawn over it.
				text.m_shadowTextMesh = Text("Shadow", new Vector3(0.05f, -0.05f, -0.05f), "", button.gameObject);
				// Stars 1 to 3 land at x -0.6, 0 and 0.6 below the button's centre; all start with
				// the empty-star texture.
				for (int s = 1; s <= 3; s++)
					Quad("Star" + s, new Vector3(-1.2f + 0.6f * s, -1.2f, -0.1f), new Vector3(0.5f, 0.5f, 0), "StarEmpty", button.gameObject);
			}
			levels.m_levelImages[i] = page;
		}
		Button("BackButton", new Vector3(-8, 4.5f, -0.2f), new Vector3(1.5f, 1, 1));
		Button("CreateButton", new Vector3(8, 4.5f, -0.2f), new Vector3(1.5f, 1, 1));

		// Both overlays sit at z -5, between the camera and the pages.
		GameObject loading = Quad("LoadingScreen", new Vector3(0, 0, -5), new Vector3(10, 6, 0), "Loading");
		loading.AddComponent<LoadingScreenController>();
		levels.m_loadingScreenPrefab = Prefab(loading);
		GameObject locked = Quad("LockedScreen", new Vector3(0, 0, -5), new Vector3(8, 4, 0.1f), "LockedInfo");
		locked.AddComponent<BoxCollider>();
		locked.AddComponent<LockedInfoScreenController>();
		levels.m_lockedScreenPrefab = Prefab(locked);
	}

	/// <summary>
	/// Name, tag and texture all use the same string; the tag is what Element reports to
	/// GameController.RemoveElement on a hit, so the four tags must match what the game counts.
	/// </summary>
	static GameObject Element(string tag, float points, Vector3 scale)
	{
		GameObject element = Quad(tag, Vector3.zero, scale, tag);
		element.tag = tag;
		element.AddComponent<BoxCollider>();
		element.AddComponent<Element>().m_points = points;
		return Prefab(element);
	}

	static void BuildGamePlay()
	{
		// This camera sits at z -25, farther back than the menu cameras, to take in the wider
		// level.
		GameObject camera = Camera(-25);
		// One atlas material is shared by the background and the villain prefab.
		Material atlas = new Material("GameAtlas");
		atlas.mainTexture = Texture("GameAtlas");

		// BackWork sits at z 5, behind the z 0 plane where the play happens.
		GameObject backWork = Make("BackWork", new Vector3(0, 0, 5), Vector3.one);
		backWork.AddComponent<BackWork>().atlasJSONs = new string[] { "GameAtlas" };
		GameObject background = Make("Background", Vector3.zero, Vector3.one, backWork);
		background.AddComponent<Renderer>().sharedMaterial = atlas;
		SpriteSheet sheet = background.AddComponent<SpriteSheet>();
		sheet.material = atlas;
		sheet.atlasFilePath = "GameAtlas";
		sheet.imageFileName = "Background.png";
		sheet.scaleDownFactor = 0.1f;

		// The ground's collider is what stops the ball and the falling elements.
		Quad("Ground", new Vector3(40, -6, 0), new Vector3(140, 2, 2), "Ground").AddComponent<BoxCollider>();
		Quad("Sling", new Vector3(-15, -2.5f, 0.5f), new Vector3(0.5f, 5, 0.5f), "Sling");
		GameObject levelElements = Make("LevelElements", Vector3.zero, Vector3.one);

		GameController game = Make("GameController", Vector3.zero, Vector3.one, null, "GameController").AddComponent<GameController>();
		game.gameObject.AddComponent<AudioSource>().clip = new AudioClip("Music");
		game.m_buttonAudioClip = new AudioClip("ButtonClick");
		game.m_YelloMinionHitClip = new AudioClip("MinionHit");
		game.m_LevelCompleteClip = new AudioClip("LevelComplete");
		game.m_LevelFailedClip = new AudioClip("LevelFailed");
		game.m_endPoint1 = Make("EndPoint1", new Vector3(0, 0, 0), Vector3.one);
		game.m_endPoint2 = Make("EndPoint2", new Vector3(30, 0, 0), Vector3.one);
		game.m_slingTie1 = Make("SlingTie1", new Vector3(-15, 0, 0), Vector3.one);
		game.m_slingTie2 = Make("SlingTie2", new Vector3(-14, 0, 0), Vector3.one);
		game.m_startSlingPointForCreation = new Vector3(-15, 0, 0);
		game.m_startSlingPointForDisplay = new Vector3(-22, 9, 0);
		game.m_levelElementsContainer = levelElements;
		game.m_numberOfSlingBallsToSave = 3;
		game.m_horizontalCameraSpeed = 0.06f;
		// Children of the camera: the offset z 25 cancels the camera's -25, so the level text
		// lands at world (-18, 12, 0), and the pause button at (21, 12, 0).
		game.m_levelTextMesh = Text("LevelText", new Vector3(-18, 12, 25), "", camera);
		Button("PauseButton", new Vector3(21, 12, 25), new Vector3(2, 2, 1), camera);
		Make("FingerGestures", Vector3.zero, Vector3.one).AddComponent<FingerGestures>();

		GameObject ball = Quad("SlingBall", Vector3.zero, Vector3.one, "Ball");
		// Element only reacts to collisions with the "MainCharacter" tag, so this tag is what lets
		// the ball score.
		ball.tag = "MainCharacter";
		// Gravity starts off; the ball rests in the sling until it is launched.
		ball.AddComponent<Rigidbody>().useGravity = false;
		SlingBall sling = ball.AddComponent<SlingBall>();
		sling.m_sphereCollider = ball.AddComponent<SphereCollider>();
		// The two joins sit half a unit to each side of the ball, where the elastic attaches.
		sling.m_slingjoin = Make("SlingJoin", new Vector3(-0.5f, 0, 0), Vector3.one, ball);
		sling.m_slingjoin2 = Make("SlingJoin2", new Vector3(0.5f, 0, 0), Vector3.one, ball);
		sling.m_elasticTexture = Texture("Elastic");
		sling.m_CatapeltStrechClip = new AudioClip("CatapultStretch");
		sling.m_CatapeltStrech1Clip = new AudioClip("CatapultStretch1");
		sling.m_MinionLaunchClip = new AudioClip("MinionLaunch");
		game.m_slingBallPrefab = Prefab(ball);

		GameObject villain = Element("Villain", 100, new Vector3(1.5f, 1.5f, 1.5f));
		// Replaces the quad's own material with the shared atlas so the sprite animation can pick
		// its frames from it.
		villain.renderer.sharedMaterial = atlas;
		SpriteSheetAnimation animation = villain.AddComponent<SpriteSheetAnimation>();
		animation.material = atlas;
		animation.atlasFilePath = "GameAtlas";
		animation.imageFileName = new string[] { "Villain1.png", "Villain2.png", "Villain3.png", "Villain4.png" };
		animation.enableAnimation = true;
		animation.fps = 8;
		// The same villain prefab is in both arrays, so placing elements can also place villains.
		game.m_villainPrefabs = new GameObject[] { villain };
		game.m_elementsPrefabs = new GameObject[] { villain, Element("Wood", 50, new Vector3(1, 3, 1)), Element("Glass", 30, new Vector3(1, 3, 1)), Element("Rock", 80, new Vector3(2, 2, 1)) };

		GameObject pause = Quad("PauseScreen", Vector3.zero, new Vector3(34, 20, 0), "PauseScreen");
		pause.AddComponent<BoxCollider>();
		PauseScreenController pauseController = pause.AddComponent<PauseScreenController>();
		pauseController.m_buttonAudioClip = game.m_buttonAudioClip;
		Button("ContinueButton", new Vector3(-4, 0, -0.1f), new Vector3(2, 2, 1), pause);
		Button("MenuButton", new Vector3(0, 0, -0.1f), new Vector3(2, 2, 1), pause);
		ButtonState sound = Button("SoundButton", new Vector3(4, 0, -0.1f), new Vector3(2, 2, 1), pause, "SoundOn");
		sound.m_isToggle = true;
		// Replaces the texture Button set, so the toggle swaps between SoundOff and SoundOn.
		sound.m_texture1 = Texture("SoundOff");
		pauseController.m_soundButton = sound.gameObject;
		game.m_pauseScreenPrefab = Prefab(pause);
		// The rating screens lie turned a quarter about x, so their local y points toward the camera
		// and the game moves them one unit away. The stand-in's boxes do not turn, so their scale is
		// the 5 x 3 the camera sees, which covers its view at that distance.
		GameObject rating = Quad("RatingScreen", Vector3.zero, new Vector3(5, 3, 0), "RatingWithAds");
		rating.transform.rotation = new Quaternion(-0.7071068f, 0, 0, 0.7071068f);
		rating.AddComponent<BoxCollider>();
		game.m_ratingScreenPrefab = Prefab(rating);
		GameObject ratingWithoutAds = Quad("RatingScreenWithoutAds", Vector3.zero, new Vector3(5, 3, 0), "Rating");
		ratingWithoutAds.AddComponent<BoxCollider>();
		game.m_ratingScreenWithoutAdsPrefab = Prefab(ratingWithoutAds);
		game.m_levelCompletedPrefab = Prefab(Quad("LevelCompleted", Vector3.zero, new Vector3(12, 7, 0), "LevelCompleted"));
		game.m_levelFailedPrefab = Prefab(Quad("LevelFailed", Vector3.zero, new Vector3(12, 7, 0), "LevelFailed"));
		game.m_helpScreenPrefab = HelpScreen(Vector3.zero);
	}
}
