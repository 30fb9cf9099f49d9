// The scenes as Unity would load them: the objects, tags, names and inspector values that the
// game's scripts look up, with the scripts on them, and the prefabs that scripts instantiate.
// Art set in the inspector is a blank placeholder.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Host's level load while Awake is held back, so the wiring done here is
/// in place before any Awake or Start. Objects passed to Host.Prefab leave the scene and serve only
/// as templates.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Host looks these names up ignoring case, so loading menu builds the Menu scene.
	/// </summary>
	public static void Register()
	{
		Host.Scenes["Splash"] = Splash;
		Host.Scenes["Menu"] = Menu;
		Host.Scenes["Test"] = Test;
	}

	static GameObject Make(string name, string tag = null, Transform parent = null, params Type[] types)
	{
		var g = new GameObject(name, types);
		if (tag != null) g.tag = tag;
		// Parenting with worldPositionStays false keeps the child's local values, so positions
		// that callers set afterwards are relative to the parent.
		if (parent != null) g.transform.SetParent(parent, false);
		return g;
	}

	static GameObject Ui(string name, Transform parent, params Type[] types)
	{
		// The object is made with a RectTransform from the start, so it has one instead of a plain
		// Transform. A null parent leaves it at the root, as for each Canvas.
		var g = new GameObject(name, typeof(RectTransform));
		g.transform.SetParent(parent, false);
		foreach (var t in types) g.AddComponent(t);
		return g;
	}

	/// <summary>
	/// The sprite covers the whole of a blank texture of the given size, with its pivot in the
	/// middle.
	/// </summary>
	static UnityEngine.Sprite Blank(int width, int height) => Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));

	static T Set<T>(GameObject g, Action<T> values) where T : Component
	{
		// The fields that values sets stand in for inspector values. They are set right after
		// AddComponent, and since Awake is held back while a scene builds, scripts already see
		// them in Awake.
		var c = g.AddComponent<T>();
		values(c);
		return c;
	}

	static GameObject Camera(string name, string tag, Vector3 position, float size, float depth)
	{
		// In Unity, Camera.main is the camera tagged MainCamera, and Host's click raycasts also go
		// through Camera.main.
		var g = Make(name, tag);
		g.transform.position = position;
		Set<Camera>(g, c => { c.orthographicSize = size; c.depth = depth; });
		return g;
	}

	static GameObject SpriteObject(string name, string tag, Transform parent, Vector3 position, UnityEngine.Sprite sprite, Vector3? collider = null)
	{
		var g = Make(name, tag, parent);
		g.transform.localPosition = position;
		Set<SpriteRenderer>(g, r => r.sprite = sprite);
		// The optional box collider starts disabled, so, as in Unity, raycasts and clicks miss it
		// until a script enables it.
		if (collider.HasValue) Set<BoxCollider>(g, b => { b.size = collider.Value; b.enabled = false; });
		return g;
	}

	static GameObject Gui(string name, string tag, Vector3 position, Vector3 scale, Texture texture = null, Transform parent = null)
	{
		var g = Make(name, tag, parent);
		// As with Unity's legacy GUITexture, the position's x and y are fractions of the screen,
		// the scale's x and y give the size as a fraction of it, and a higher z draws on top. With
		// no texture, a blank 64 by 64 one is used.
		g.transform.localPosition = position;
		g.transform.localScale = scale;
		Set<GUITexture>(g, t => t.texture = texture ?? new Texture2D(64, 64));
		return g;
	}

	static void Splash()
	{
		Camera("Main Camera", "MainCamera", new Vector3(0, 0, -10), 5, 0);
		var canvas = Ui("Canvas", null).transform;
		// The Logos image is disabled and Logo2 starts inactive, so after loading only Logo1 is
		// live under Logos.
		var logos = Ui("Logos", canvas, typeof(Image), typeof(ImgScale));
		logos.GetComponent<Image>().enabled = false;
		Ui("Logo1", logos.transform, typeof(Image));
		Ui("Logo2", logos.transform, typeof(Image)).SetActive(false);
	}

	static void Menu()
	{
		Camera("Main Camera", "MainCamera", new Vector3(0, 0, -10), 5, 0);
		// Menu and Test each build their own TextureDB object tagged allTextures.
		Make("allTextures", "allTextures").AddComponent<TextureDB>();
		SpriteObject("MenuBg", "MenuBg", null, new Vector3(0, 0, 1), Blank(1000, 1000), new Vector3(10, 10, 0.2f));
		// Both colliders are the same size and both start disabled. With the camera at z -10,
		// gateArmor at z -0.5 is nearer than armor at 0.5, and MenuBg at 1 lies behind both, so
		// once enabled, a ray from the camera meets gateArmor first.
		foreach (var (armor, z) in new[] { ("armor", 0.5f), ("gateArmor", -0.5f) })
		{
			var g = Make(armor, armor);
			g.transform.position = new Vector3(0, 0, z);
			Set<BoxCollider>(g, b => { b.size = new Vector3(10, 10, 0.2f); b.enabled = false; });
		}
		Set<BoxCollider>(Make("smallarmor", "smallarmor"), b => b.enabled = false);
		Make("MenuSlots", "MenuSlots");
		Make("WebSlots", "WebSlots");
		Make("dots", "dots").AddComponent<DotManager>();
		SpriteObject("helpCard", "helpCard", null, Vector3.zero, Blank(800, 600), new Vector3(8, 6, 0.2f)).AddComponent<helpMenuManager>();
		Gui("menuHelp", "menuHelp", new Vector3(0.95f, 0.92f, 0), new Vector3(0.08f, 0.14f, 1)).AddComponent<helpcard>();
		Gui("review", "review", new Vector3(0.94f, 0.08f, 0), new Vector3(0.1f, 0.18f, 1)).AddComponent<SendToReview>();
		Gui("contact", "contact", new Vector3(0.06f, 0.08f, 0), new Vector3(0.08f, 0.14f, 1)).AddComponent<SendToContact>();

		var gates = SpriteObject("Gates", null, null, Vector3.zero, Blank(1000, 1000));
		// Four children, named 0g to 3g, each carry ScaleGates and start inactive. Gates itself is
		// deactivated only after the frame and its close button are built, and ManageUiMenu and
		// ParentalGateActivate both receive it as gat.
		for (int i = 0; i < 4; i++) SpriteObject(i + "g", null, gates.transform, Vector3.zero, Blank(1000, 1000)).AddComponent<ScaleGates>().gameObject.SetActive(false);
		var frame = SpriteObject("GateFrame", null, null, Vector3.zero, Blank(100, 100));
		// CloseGate sits in front of its frame at local z -1, and its collider is handed to
		// ParentalGateActivate as uiDisabler.
		var closeButton = SpriteObject("CloseGate", null, frame.transform, new Vector3(4, 3.5f, -1), Blank(100, 100), new Vector3(1, 1, 0.2f));
		closeButton.AddComponent<closeGate>();
		gates.SetActive(false);

		var canvas = Ui("Canvas", null).transform;
		var blocker = Ui("UiBlocker", canvas, typeof(Image)).GetComponent<Image>();
		blocker.enabled = false;
		var tabs = Ui("TabBar", canvas);
		// Each of Tab0 to Tab2 holds a child named Tab with the Animator and Image, so commands
		// reach them by paths such as Tab1/Tab.
		for (int i = 0; i < 3; i++) Ui("Tab", Ui("Tab" + i, tabs.transform).transform, typeof(Animator), typeof(Image));
		var indicator = Ui("LoadIndicator", canvas, typeof(Image));
		Ui("Spinner", indicator.transform, typeof(RotateIndicator));
		var playerName = Ui("PlayerName", canvas, typeof(Text)).GetComponent<Text>();
		// One TabManager, on TabBar, is shared by ManageUiMenu and ManageWebSavesMenu through
		// their tabMan fields.
		Set<TabManager>(tabs, t => { t.loadIndicator = indicator; t.HighlightSprite = Blank(64, 64); t.normalSprite = Blank(64, 64); t.uName = playerName; });
		var helpPanel = Ui("HelpPanel", canvas, typeof(Animator));
		var help = Ui("HelpButton", canvas, typeof(Image));
		Set<HelpManagerNewUI>(help, h => { h.helpAnimator = helpPanel.GetComponent<Animator>(); h.uiDisable = blocker; });
		GameObject back = Ui("Back", canvas, typeof(Image)), forward = Ui("Forward", canvas, typeof(Image));
		GameObject backW = Ui("BackW", canvas, typeof(Image)), forwardW = Ui("ForwardW", canvas, typeof(Image));
		var counter = Ui("PageCounter", canvas, typeof(Text)).GetComponent<Text>();
		var webCounter = Ui("WebPageCounter", canvas, typeof(Text)).GetComponent<Text>();
		var error = Ui("ErrorSign", canvas, typeof(Image));
		error.SetActive(false);
		var userNames = Ui("UserNames", canvas);
		// UserText leaves the scene at once. As a template it gets no Awake, Update or coroutines,
		// and no name lookup finds it; ManageWebSavesMenu holds it as userText, with UserNames as
		// userTextMaster.
		var userText = Host.Prefab(Ui("UserText", null, typeof(Text)));
		var deleteBox = Ui("DeleteBox", canvas);
		// Ui takes no tag, so the UI objects that need one get it set afterwards, here and for
		// AutoSave and Banner.
		deleteBox.tag = "deleteBox";
		Set<saveSlotDeleter>(deleteBox, d => d.uiDisable = blocker);
		Set<SlotDeleteConfirm>(Ui("ConfirmDelete", deleteBox.transform, typeof(Image)), c => c.uiDisable = blocker);
		Set<slotDeleteCancel>(Ui("CancelDelete", deleteBox.transform, typeof(Image)), c => c.uiDisable = blocker);
		var autoSave = Ui("AutoSave", canvas, typeof(Image), typeof(MenuSlotModel1));
		autoSave.tag = "extraautosave";
		autoSave.GetComponent<Image>().enabled = false;
		// BannerItem is likewise only a template, handed to FillBanner as banner; that FillBanner
		// component becomes ManageUiMenu's bannerinfo.
		var bannerItem = Host.Prefab(Ui("BannerItem", null, typeof(Image), typeof(CallUrl)));
		var banner = Ui("Banner", canvas);
		banner.tag = "banner";
		var bannerInfo = Set<FillBanner>(banner, f => f.banner = bannerItem);

		// ManageUiMenu, ManageWebSavesMenu, ParentalGateActivate and GenerateModelSet share this
		// one object. Each menu script gets its own back and forward buttons and page counter,
		// with the W ones going to the web saves menu.
		var global = Make("MenuGlobal", "menuglobal");
		Set<ManageUiMenu>(global, m =>
		{
			m.tabMan = tabs.GetComponent<TabManager>(); m.mainMenuHelp = help; m.tabGrp = tabs; m.back = back; m.forward = forward;
			m.backW = backW; m.forwardW = forwardW; m.pagesCounter = counter; m.loadingSprite = Blank(256, 256); m.UiDeactivate = blocker;
			m.bannerinfo = bannerInfo; m.gat = gates;
		});
		Set<ManageWebSavesMenu>(global, m =>
		{
			m.loadingSprite = Blank(256, 256); m.loadingSpriteEr = Blank(256, 256); m.errorCom = error; m.userText = userText;
			m.userTextMaster = userNames; m.back = backW; m.forward = forwardW; m.pagesCounter = webCounter; m.tabMan = tabs.GetComponent<TabManager>();
		});
		Set<ParentalGateActivate>(global, p => { p.gat = gates; p.uiDisabler = closeButton.GetComponent<BoxCollider>(); p.bannerLink = "https://example.org/parents"; });
		Set<GenerateModelSet>(global, g =>
		{
			var models = new TextAsset[6];
			// The six files, model1.json to model6.json in the Models folder beside the program,
			// are read into model1 to model6 while the scene builds. A missing file throws out of
			// the level load, after its finally has reset building.
			for (int i = 0; i < 6; i++) models[i] = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Models", "model" + (i + 1) + ".json")));
			(g.model1, g.model2, g.model3, g.model4, g.model5, g.model6) = (models[0], models[1], models[2], models[3], models[4], models[5]);
		});
	}

	/// <summary>
	/// ChangeColor's colour is the text after the first underscore, so 8_DOrange gives DOrange.
	/// </summary>
	static readonly string[] Swatches = { "1_White", "3_Black", "4_Grey", "5_Pink", "6_Red", "7_Orange", "8_DOrange", "9_Yellow", "10_Aqua", "11_Blue", "12_Magenta", "13_Lime", "14_Green", "15_DGreen", "16_Brown", "17_DBrown" };

	/// <summary>The unit cube: four vertices a face, in the face order that ColorUVMap's indices use.</summary>
	static Mesh CubeMesh()
	{
		// All four vertices of a face sit at that face's centre, normal times 0.5, so face 2's are
		// all (0, 0, -0.5). The mesh carries only the face order and the count of 24, and both uv
		// arrays are left at zero.
		var v = new Vector3[24];
		Vector3[] normals = { Vector3.forward, Vector3.up, -Vector3.forward, -Vector3.up, -Vector3.right, Vector3.right };
		for (int f = 0; f < 6; f++)
			for (int k = 0; k < 4; k++) v[f * 4 + k] = normals[f] * 0.5f;
		return new Mesh { name = "Cube", vertices = v, uv = new Vector2[24], uv2 = new Vector2[24] };
	}

	static void Test()
	{
		var cam = Camera("Main Camera", "MainCamera", new Vector3(-136, 136, -365), 4, 0);
		cam.transform.LookAt(Vector3.zero);
		cam.AddComponent<ApplyScreenTexture>();
		// At depth -1 the background camera draws before the main camera at depth 0, since Unity
		// orders cameras by depth.
		Camera("Background Camera", null, new Vector3(0, 0, -10), 5, -1).GetComponent<Camera>().backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 1f);
		var build = Make("Build", "Build");
		build.transform.position = new Vector3(0, -0.5f, 0);
		build.AddComponent<MoveToOrigin>();
		Make("Light", "Light").transform.position = new Vector3(0, 25, 0);
		Make("Explosion", "Explosion").AddComponent<ParticleSystem>();
		Make("allTextures", "allTextures").AddComponent<TextureDB>();

		var glow = new[] { "AddGlow", "DeleteGlow" };
		var glows = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// Both glows are templates tagged Glow, given to ColorUVMap as addGlow and deleteGlow.
			glows[i] = Host.Prefab(Make(glow[i], "Glow"));
			glows[i].AddComponent<SpriteRenderer>().sprite = Blank(100, 100);
		}
		var cube = Make("Cube", "Cube");
		cube.AddComponent<MeshFilter>().sharedMesh = CubeMesh();
		cube.AddComponent<MeshRenderer>();
		cube.AddComponent<BoxCollider>();
		Set<ColorUVMap>(cube, c => { c.addGlow = glows[0]; c.deleteGlow = glows[1]; });
		cube.AddComponent<FaceTouch>();
		// When the cube template is instantiated, Host remaps references inside the copied tree,
		// so a clone's SpawnCube.cube points at that clone. RestartBuild, PlaybackMode and
		// SaveAndLoadBuild keep pointing at this template, and the glows stay the template ones.
		Set<SpawnCube>(cube, s => { s.cube = cube; s.click = new AudioClip(); });
		cube.AddComponent<MoveToPosition>();
		cube.AddComponent<CheckIfVisible>();
		cube.AddComponent<MoveAwayFromOrigin>();
		// From here on the cube is only a template: it never updates in the scene, and cubes
		// appear there only as clones.
		Host.Prefab(cube);
		var finger = Make("Finger");
		finger.transform.position = new Vector3(0.8f, 6.4f, 0.36f);
		finger.AddComponent<SpriteRenderer>().sprite = Blank(100, 100);
		finger.AddComponent<MoveFinger>();
		// The finger is also a template, held by Tutorial as finger.
		Host.Prefab(finger);

		var square = new Texture2D(256, 256);
		GameObject Button(string tag, Type script)
		{
			// Every such button starts at the screen centre with the same size and gets a
			// LoadGUITexture.
			var b = Gui(tag, tag, new Vector3(0.5f, 0.5f, 0), new Vector3(0.07f, 0.12f, 1));
			b.AddComponent<LoadGUITexture>();
			if (script != null) b.AddComponent(script);
			return b;
		}
		// NewButton and PlaybackMode get their script through Set so that its cube field can point
		// at the cube template.
		Set<RestartBuild>(Button("NewButton", null), r => r.cube = cube);
		Set<PlaybackMode>(Button("PlaybackMode", null), p => p.cube = cube);
		Button("PlayButton", typeof(PlayButton));
		var helpOverlay = Make("HelpOverlay").AddComponent<Animator>();
		Set<HelpButton>(Gui("HelpButton", "HelpButton", new Vector3(0.96f, 0.94f, 0), new Vector3(0.07f, 0.12f, 1)), h => { h.helpAnimator = helpOverlay; h.textureOn = square; h.textureOff = square; });
		Button("MenuButton", typeof(menuSelector));
		var save = Button("SaveButton", null);
		Button("centerize", typeof(CamReset));
		Button("skipButton", typeof(SkipTutorial));
		// colunl and LockOverlay share one spot, with LockOverlay at a higher z, so it draws over
		// colunl.
		Gui("colunl", "colunl", new Vector3(0.6f, 0.06f, 0), new Vector3(0.05f, 0.09f, 1)).AddComponent<UnlockColour>();
		Gui("LockOverlay", null, new Vector3(0.6f, 0.06f, 0.2f), new Vector3(0.05f, 0.09f, 1)).AddComponent<TurnOffLockColour>();
		Gui("CaptureScreenshot", "CaptureScreenshot", new Vector3(0.04f, 0.24f, 0), new Vector3(0.07f, 0.12f, 1));
		Gui("LoadButton", "LoadButton", new Vector3(0.04f, 0.84f, 0), new Vector3(0.07f, 0.12f, 1));
		Gui("Grid", "Grid", new Vector3(-0.5f, 0.933f, 1), new Vector3(0.9f, 0.1f, 1));
		// While its RotatableGuiItem is disabled, Host calls neither its Start nor its Update,
		// until a script enables it.
		Make("LoadingIcon", "LoadingIcon").AddComponent<RotatableGuiItem>().enabled = false;

		var confirm = Make("ConfirmDestroy", "ConfirmDestroy");
		confirm.transform.position = new Vector3(0, -0.8f, 0);
		confirm.AddComponent<MoveConfirm>();
		// The dialog's two textures differ only in their names. The icon, confirm and cancel
		// objects are children placed at local positions under ConfirmDestroy.
		Set<SwitchDialogBoxTexture>(Gui("DestroyIcon", null, new Vector3(0.5f, 0.5f, 0), Vector3.one, square, confirm.transform), s => { s.textureOff = new Texture2D(256, 256) { name = "New build?" }; s.textureOn = new Texture2D(256, 256) { name = "Unlock colours?" }; });
		Gui("ConfirmButton", null, new Vector3(0.4f, 0.4f, 0.1f), Vector3.one, square, confirm.transform).AddComponent<ConfirmDestroy>();
		Gui("CancelButton", null, new Vector3(0.6f, 0.4f, 0.1f), Vector3.one, square, confirm.transform).AddComponent<CancelDestroy>();

		var swatchBg = Gui("SwatchBG", "colourSwatchBG", new Vector3(0.5f, 0.06f, -0.1f), new Vector3(0.06f, 0.1f, 1)).GetComponent<GUITexture>();
		var selection = Gui("SwatchSelection", "colourSelSwatch", new Vector3(0.5f, 0.06f, 0.1f), new Vector3(0.06f, 0.1f, 1)).GetComponent<GUITexture>();
		var colours = Make("Color Buttons");
		// Seventeen buttons, the sticker and the sixteen swatches, share one position and the tag
		// ColorButton. Each has its own pair of textures and the same selection background and
		// marker.
		foreach (var name in new[] { "2_Sticker" }.Concat(Swatches))
			Set<ChangeColor>(Gui(name, "ColorButton", new Vector3(0.96f, 0.5f, 0), new Vector3(0.05f, 0.09f, 1), null, colours.transform), c =>
			{
				// The foreach variable is fresh on each pass, so each lambda sees its own name;
				// the sticker's colour is s2.
				c.color = name == "2_Sticker" ? "s2" : name.Substring(name.IndexOf('_') + 1);
				c.textureOff = new Texture2D(64, 64);
				c.textureOn = new Texture2D(64, 64);
				c.colourSelectBg = swatchBg;
				c.colourSelection = selection;
			});

		var uName = Ui("uName", null, typeof(Text)).GetComponent<Text>();
		var cubeCount = Ui("CubeCount", null, typeof(Text)).GetComponent<Text>();
		var snapshot = Gui("Snapshot", "test", new Vector3(0.5f, 0.5f, 0), Vector3.one);
		snapshot.GetComponent<GUITexture>().enabled = false;
		var saveCom = Make("saveCom");
		// saveCom starts inactive; SaveGameToSlot holds it, along with the uName text.
		saveCom.SetActive(false);
		Set<SaveGameToSlot>(save, s => { s.saveCom = saveCom; s.uName = uName; });

		var global = Make("GlobalVariables");
		// One object carries the remaining game-wide scripts. GlobalVariables is also the type
		// Program uses to find the game's assembly when it resets statics.
		global.AddComponent<GlobalVariables>();
		Set<SaveAndLoadBuild>(global, s => { s.cube = cube; s.cCount = cubeCount; });
		Set<Tutorial>(global, t => t.finger = finger);
		global.AddComponent<RotateBuild>();
		global.AddComponent<RightClickZoom>();
		global.AddComponent<PinchZoom>();
		global.AddComponent<CamNav>();
		global.AddComponent<ExitAppBackKey>();
		global.AddComponent<ManagePlatform>();
	}
}
