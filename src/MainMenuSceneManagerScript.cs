/*
 * Drives the main menu scene: a horizontally scrolling wall of sections with doors to three rooms,
 * plus options, credits, level-selection and splash screens. Each screen is a visibility group,
 * and the `phase` field records which one is active. `Start` builds every object once, then picks
 * the first screen from the `Global` flags and `Global.mainMenuSceneLoadState`. `OnClick` only
 * queues clicks. `LateUpdate` resolves them once per frame and passes the front button's index to
 * `ProcessButton`, whose meaning depends on `phase`. `Update` runs the splash timer, door-opening
 * animation, wall dragging and snapping through `slideShift`, and the Android back key, while
 * `OnStayAtRoom` reacts when scrolling settles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class MainMenuSceneManagerScript : GameInterfaceScript
{
	/// <summary>
	/// Gives each visibility group a distinct id. Every group argument in `Start` and every
	/// `SetVisibleGroup` call uses these, so the values must stay different from one another.
	/// </summary>
	public MainMenuSceneManagerScript()
	{
		this.mgId = 1;
		this.lgId = 2;
		this.ggId1 = 3;
		this.ogId = 4;
		this.sgId = 5;
		this.kgId = 6;
	}

	public override void Start()
	{
		base.Start();
		// Settings must be loaded before `Start` reads `Global.musicGain` and `Global.sfxGain` for
		// the option captions further down.
		Global.LoadGameSetting();
		// Sets a 320x480 reference size. Later fractional layout and the
		// `OriginScreenToWorld(160f)` offsets in `SetSpider` are measured against it.
		Screen2D.SetOriginScreenSize(320, 480);
		Screen2D.SetOrthographicCamera(this.cam.camera);
		Screen2D.UpdateOrthographicSize();
		this.soundManager = SoundManagerScript.GetInstance();
		this.statistic = GameStatistic.GetInstance();
		// Created before any button exists, so `OnClick` always has a list to append to.
		this.clickArgs = new Array();
		TextureFactory textureFactory = TextureFactory.GetInstance();
		// The returned textures and the loaded spider model are not kept. These calls only load
		// the assets ahead of time.
		string introPath = "Texture/Game/Intro/";
		textureFactory.FindOrCreateTexture("intro_faces", introPath);
		textureFactory.FindOrCreateTexture("intro_bell_back", introPath);
		textureFactory.FindOrCreateTexture("intro_bell_pimpochka", introPath);
		textureFactory.FindOrCreateTexture("intro_bell_bell", introPath);
		textureFactory.FindOrCreateTexture("intro_bell_ding", introPath);
		textureFactory.FindOrCreateTexture("intro_cloud1", introPath);
		textureFactory.FindOrCreateTexture("intro_cloud2", introPath);
		textureFactory.FindOrCreateTexture("intro_cloud3", introPath);
		textureFactory.FindOrCreateTexture("intro_fly_web", introPath);
		textureFactory.FindOrCreateTexture("intro_fly_body", introPath);
		textureFactory.FindOrCreateTexture("intro_fly_cook", introPath);
		textureFactory.FindOrCreateTexture("intro_fly_smoke", introPath);
		Resources.Load("Model/spider", typeof(GameObject));
		textureFactory.FindOrCreateTexture("barn_back", "Texture/");
		textureFactory.FindOrCreateTexture("mirror_02", "Texture/");
		textureFactory.FindOrCreateTexture("bathroom_back", "Texture/");
		textureFactory.FindOrCreateTexture("bathroom_glass_test_1", "Texture/");
		textureFactory.FindOrCreateTexture("lab_back", "Texture/");
		textureFactory.FindOrCreateTexture("lab_glass", "Texture/");
		// `guiTransform` follows the camera. `wallTransform` under it is the scrolling layer:
		// `UpdateSlide` copies `slideShift` into its local x. It is handed to
		// `SetControlsTransform` before any control is created.
		this.guiTransform = new GameObject().transform;
		this.guiTransform.parent = this.cam.transform;
		this.guiTransform.position = Vector3.zero;
		this.wallTransform = new GameObject().transform;
		this.wallTransform.parent = this.guiTransform;
		// Texture names in the following create calls are read from this folder. The Korean branch
		// swaps it and restores it around its own sprites.
		this.resourcePath = "Texture/MainMenu/";
		base.SetControlsTransform(this.wallTransform);
		float buttonFontSize = 35f;
		// Five scroll sections, numbered 0 to 4. This bounds dragging, camera moves and
		// `OnStayAtRoom`, and sets the width of the wall, floor and door-strip sprites.
		this.roomCount = 5;
		// Example: with orthographic size 4 and screen ratio 0.75, the screen is 6 world units
		// wide and one section is 4.8. Section offsets, spider positions and drag speed all derive
		// from these two widths.
		this.worldScreenWidth = Screen2D.orthographicSize * 2f * Screen2D.GetScreenRatio();
		this.worldSectionWidth = this.worldScreenWidth * 0.8f;
		float barnPlateScale = 1f;
		float bathPlateScale = 1f;
		float labPlateScale = 1f;
		float menuButtonScale = 1f;
		float backButtonScale = 1f;
		float comingSoonScale = 1f;
		// Only the bathroom and laboratory plates use this rotation. The barn plate always passes
		// 0.
		float plateRotation = 10f;
		LocalizationLang currentLanguage = Localization.GetInstance().currentLanguage;
		// Per-language scale factors for button and plate caption sizes; CJK languages also switch
		// to the Unity font, black text and no plate text rotation.
		switch (currentLanguage)
		{
		case LocalizationLang.RU:
			barnPlateScale = 0.8f;
			break;
		case LocalizationLang.DE:
			barnPlateScale = 0.7f;
			menuButtonScale = 0.9f;
			backButtonScale = 0.9f;
			break;
		case LocalizationLang.FR:
			barnPlateScale = 0.9f;
			bathPlateScale = 0.8f;
			backButtonScale = 0.9f;
			comingSoonScale = 0.8f;
			break;
		case LocalizationLang.IT:
			comingSoonScale = 0.9f;
			break;
		case LocalizationLang.KO:
			Global.useUnityFont = true;
			LabelScript.defaultTextColor = Color.black;
			barnPlateScale = 0.7f;
			bathPlateScale = 1.2f;
			labPlateScale = 1.2f;
			plateRotation = 0f;
			break;
		case LocalizationLang.JA:
			Global.useUnityFont = true;
			LabelScript.defaultTextColor = Color.black;
			barnPlateScale = 0.7f;
			labPlateScale = 1.2f;
			plateRotation = 0f;
			break;
		case LocalizationLang.ZH:
			Global.useUnityFont = true;
			LabelScript.defaultTextColor = Color.black;
			barnPlateScale = 0.7f;
			plateRotation = 0f;
			break;
		}
		// These background strips are roomCount wide so they cover every section the wall can
		// scroll to.
		base.CreateSprite(0f, 0.15f, this.roomCount, 0.85f, 3.2f * Screen2D.GetScreenRatio() * this.roomCount, 3.2f, 0f, 0f, 0f, 10f, this.mgId, false, "brick_back");
		base.CreateSprite(0f, 0f, this.roomCount, 0.15f, 18f, 1f, 0f, 0f, 0f, 10f, this.mgId, false, "floor_tile");
		base.CreateSprite(0.5f, 0.75f, 0.556f, 0.187f, 1f, 1f, 0.5f, 0f, 0f, 1f, this.mgId, true, "logo_name").SetTransparent(true);
		base.CreateSprite(0f, 0.68f, this.roomCount, 0.32f, 18f, 1f, 0f, 0f, 0f, 9f, this.mgId, false, "doors_select_darker").SetTransparent(true);
		base.CreateSprite(0.8f, 0.2f, 0.242f, 0.07f, 1f, 1f, 0f, 0f, 0f, 9f, this.mgId, true, "wall_graph_iLOVEj").SetTransparent(true);
		base.CreateSprite(1.72f, 0.65f, 0.19f, 0.1f, 1f, 1f, 0f, 0f, 0f, 9f, this.mgId, true, "wall_graph_star1").SetTransparent(true);
		base.CreateSprite(2.4f, 0.86f, 0.102f, 0.077f, 1f, 1f, 0f, 0f, 0f, 9f, this.mgId, true, "wall_graph_sjking").SetTransparent(true);
		base.CreateSprite(2.48f, 0.7f, 0.198f, 0.063f, 1f, 1f, 0f, 0f, 0f, 9f, this.mgId, true, "wall_graph_wow").SetTransparent(true);
		base.CreateSprite(3.5f, 0.15f, 0.31f, 0.19f, 1f, 1f, 0f, 0f, 0f, 9f, this.mgId, true, "wall_graph_spider").SetTransparent(true);
		base.CreateSprite(4.15f, 0.65f, 0.238f, 0.13f, 1f, 1f, 0f, 0f, 0f, 9f, this.mgId, true, "wall_graph_fly").SetTransparent(true);
		base.CreateSprite(0f, 0f, 1f, 0.1f, 1f, 1f, 0f, 0f, 0f, 9f, this.mgId, true, "chark").SetTransparent(true);
		base.CreateSprite(-0.05f, 0.15f, 0.31f, 0.19f, 1f, 1f, 0f, 0f, 0f, 9f, this.mgId, true, "wall_graph_spider").SetTransparent(true);
		// Builds a rating badge and a credits screen in group kgId, plus a credits button that
		// shows with the main menu.
		if (Define.koreanBuild)
		{
			this.resourcePath = "Texture/ForKoreanBuild/";
			this.koreanLabel = base.CreateSprite(1f, 1f, 0.1f, 0.1f, 1f, 1f, 1f, 1f, 0f, 8f, this.mgId, true, "kor_rat_fiall");
			// Moved by -1 on z, ahead of sprites created with the same depth value.
			this.koreanLabel.transform.position = this.koreanLabel.transform.position + new Vector3(0f, 0f, -1f);
			Sprite2DScript ratingTable = base.CreateSprite(0.5f, 0.3f, 0.242f, 0.25f, 1f, 1f, 0.5f, 0f, 0f, 8f, this.kgId, true, "kor_rat_table");
			ratingTable.transform.position = ratingTable.transform.position + new Vector3(0f, 0f, -1f);
			this.resourcePath = "Texture/MainMenu/";
			LabelButtonScript creditsBackButton = base.CreateLabelButton(4, 0.2f, 0.06f, 0.306f, 0.089f, 0.04f, 0f, 30f * backButtonScale, 6f, this.kgId, "mmi_bback", "back");
			creditsBackButton.SetTransparent(true);
			creditsBackButton.SetAnchorPoint(0.6f, 0.5f);
			creditsBackButton.caption.SetAnchorPoint(0.5f, 0.5f);
			// Index 255 (`byte.MaxValue`) is matched by the `case 255` branch of `ProcessButton`
			// in phase 2.
			this.creditsButton = base.CreateLabelButton(byte.MaxValue, 0.5f, 0.35f, 0.538f, 0.07f, 0f, 0f, buttonFontSize * menuButtonScale, 8f, this.mgId, "mmi_button", "credits");
			Label2DScript copyrightLabel = (Label2DScript)base.CreateGUIObject(typeof(Label2DScript), 0.5f, 0.2f, 1f, 1f, 0f, 0.5f, 0f, 8f, this.kgId);
			copyrightLabel.labelScript.SetFont(FontName.SymbolNormal);
			copyrightLabel.labelScript.SetAlignment(TextAlignment.Center);
			copyrightLabel.labelScript.SetFontSizeFactor(35f);
			copyrightLabel.SetText("©");
			Label2DScript yearLabel = (Label2DScript)base.CreateGUIObject(typeof(Label2DScript), 0.5f, 0.2f, 1f, 1f, 0f, 0.5f, 0f, 8f, this.kgId);
			yearLabel.labelScript.SetFont(FontName.FigureNormal);
			yearLabel.labelScript.SetAlignment(TextAlignment.Center);
			yearLabel.labelScript.SetFontSizeFactor(25f);
			yearLabel.SetText("2011");
			Label2DScript studioLabel = (Label2DScript)base.CreateGUIObject(typeof(Label2DScript), 0.5f, 0.2f, 1f, 1f, 0f, 0.5f, 0f, 8f, this.kgId);
			studioLabel.labelScript.SetFont(FontName.SymbolNormal);
			studioLabel.labelScript.SetAlignment(TextAlignment.Center);
			studioLabel.labelScript.SetFontSizeFactor(35f);
			studioLabel.SetText("studio.example");
			float halfRowWidth = (copyrightLabel.labelScript.GetLeftBottomAndWidthHeight().z + yearLabel.labelScript.GetLeftBottomAndWidthHeight().z + studioLabel.labelScript.GetLeftBottomAndWidthHeight().z) * 0.5f;
			float copyrightX = copyrightLabel.thisTransform.localPosition.x - halfRowWidth;
			Vector3 localPosition = copyrightLabel.thisTransform.localPosition;
			localPosition.x = copyrightX;
			copyrightLabel.thisTransform.localPosition = localPosition;
			float yearX = copyrightLabel.thisTransform.localPosition.x + copyrightLabel.labelScript.GetLeftBottomAndWidthHeight().z;
			Vector3 localPosition2 = yearLabel.thisTransform.localPosition;
			localPosition2.x = yearX;
			yearLabel.thisTransform.localPosition = localPosition2;
			float studioX = yearLabel.thisTransform.localPosition.x + yearLabel.labelScript.GetLeftBottomAndWidthHeight().z + yearLabel.labelScript.GetLeftBottomAndWidthHeight().z * 0.1f;
			Vector3 localPosition3 = studioLabel.thisTransform.localPosition;
			localPosition3.x = studioX;
			studioLabel.thisTransform.localPosition = localPosition3;
		}
		// The eyes and caption are parented to this door and placed by fractions of its
		// contentSize, so they move and scale with it.
		Sprite2DScript comingSoonDoor = base.CreateSprite(3.5f, 0.05f, 0.652f, 0.808f, 1f, 1f, 0f, 0f, 0f, 7f, this.mgId, true, "door_comesoon");
		comingSoonDoor.SetTransparent(true);
		Sprite2DScript comingSoonEyes = base.CreateGUIObject(typeof(BlinkingSpriteScript), 3.85f, 0.29f, 0.052f, 0.013f, 0.5f, 0.5f, 0f, 6f, this.mgId) as Sprite2DScript;
		comingSoonEyes.SetTexture("door_comesoon_eyes", "Texture/MainMenu/");
		comingSoonEyes.SetRelativeWidthFromTexture();
		comingSoonEyes.thisTransform.parent = comingSoonDoor.thisTransform;
		comingSoonEyes.SetLocalPosition2D(0.71f * comingSoonDoor.contentSize.x, 0.3f * comingSoonDoor.contentSize.y);
		Label2DScript comingSoonLabel = (Label2DScript)base.CreateGUIObject(typeof(Label2DScript), 0.5f, 0.5f, 1f, 1f, 0.5f, 0.5f, 0f, 6f, this.mgId);
		comingSoonLabel.thisTransform.parent = comingSoonDoor.thisTransform;
		comingSoonLabel.SetZOrder(254);
		comingSoonLabel.labelScript.SetFont(FontName.SymbolNormal);
		comingSoonLabel.labelScript.SetAlignment(TextAlignment.Center);
		comingSoonLabel.SetLocalPosition2D(comingSoonDoor.contentSize.x * 0.525f, comingSoonDoor.contentSize.y * 0.65f);
		comingSoonLabel.labelScript.SetFontSizeFactor(buttonFontSize * comingSoonScale);
		comingSoonLabel.SetLocalizationText("$coming_soon$");
		comingSoonLabel.labelScript.SetTextColor(Color.white);
		Sprite2DScript webTile = null;
		// Web tiles come in mirrored pairs: one anchored at its right edge, the other flipped and
		// anchored at its left, so they meet at the same x.
		base.CreateSprite(0.1f, 1f, 0.53f, 0.297f, 1f, 1f, 1f, 1f, 0f, 8f, this.mgId, true, "web_tile").SetTransparent(true);
		webTile = base.CreateSprite(0.1f, 1f, 0.53f, 0.297f, 1f, 1f, 0f, 1f, 0f, 8f, this.mgId, true, "web_tile");
		webTile.SetFlipX(true);
		webTile.SetTransparent(true);
		// Adds pairs at x = 1.9 and 3.5, after the first pair at 0.1.
		for (int webIndex = 1; webIndex < 3; webIndex++)
		{
			base.CreateSprite(webIndex * 1.6f + 0.3f, 1f, 0.53f, 0.297f, 1f, 1f, 1f, 1f, 0f, 8f, this.mgId, true, "web_tile").SetTransparent(true);
			webTile = base.CreateSprite(webIndex * 1.6f + 0.3f, 1f, 0.53f, 0.297f, 1f, 1f, 0f, 1f, 0f, 8f, this.mgId, true, "web_tile");
			webTile.SetFlipX(true);
			webTile.SetTransparent(true);
		}
		// Indices 1, 2 and 3 are what `ProcessButton` expects in phase 2: play scrolls to section
		// 1, options opens phase 5, back returns to section 0.
		this.playButton = base.CreateLabelButton(1, 0.5f, 0.55f, 0.538f, 0.07f, 0f, 0f, buttonFontSize * menuButtonScale, 8f, this.mgId, "mmi_button", "play game");
		this.optionButton = base.CreateLabelButton(2, 0.5f, 0.45f, 0.538f, 0.07f, 0f, 0f, buttonFontSize * menuButtonScale, 8f, this.mgId, "mmi_button", "options");
		this.backButton = base.CreateLabelButton(3, 1f, 0.06f, 0.306f, 0.089f, 0.04f, 0f, 30f * backButtonScale, 6f, this.mgId, "mmi_bback", "back");
		// Starts just past the right edge of the first screen. Its local x is stored so
		// `UpdateSlide` can pin it on screen once the wall scrolls beyond section 1.
		this.backButton.SetPosition2D(Screen.width + this.backButton.contentSize.x * 0.6f, 0.06f * Screen.height);
		this.backButton.SetAnchorPoint(0.6f, 0.5f);
		this.backButton.caption.SetAnchorPoint(0.5f, 0.5f);
		this.backButton.SetTransparent(true);
		this.backButtonOriginX = this.backButton.thisTransform.localPosition.x;
		// The total caption, star count and star icon are children of the back button, so they
		// move with it.
		this.totalText = (base.CreateGUIObject(typeof(Label2DScript), 0.5f, 0.96f, 0f, 0f, 1f, 0.5f, 0f, 6f, this.mgId) as Label2DScript);
		this.totalText.thisTransform.parent = this.backButton.thisTransform;
		this.totalText.SetNormalizeLocalPosition2D(0.6f, 0f);
		this.totalText.SetFontSizeFactor(25f);
		this.totalText.SetLocalizationText("total:");
		this.totalText.labelScript.SetTextColor(Color.white);
		this.totalLabel = (base.CreateGUIObject(typeof(Label2DScript), 0.5f, 0.96f, 0f, 0f, 0f, 0.5f, 0f, 6f, this.mgId) as Label2DScript);
		this.totalLabel.thisTransform.parent = this.backButton.thisTransform;
		this.totalLabel.SetNormalizeLocalPosition2D(0.61f, 0f);
		this.totalLabel.labelScript.SetFont(FontName.FigureNormal);
		this.totalLabel.SetFontSizeFactor(18f);
		this.totalLabel.SetText("0");
		this.totalStar = base.CreateSprite(0f, 0f, 0.065f, 0.039f, 1f, 1f, 0f, 0.5f, 0f, 6f, this.mgId, true, "mm_star");
		this.totalStar.thisTransform.parent = this.backButton.thisTransform;
		this.totalStar.SetNormalizeLocalPosition2D(0.6f, 0f);
		this.totalStar.SetNormalizeContentSizeFromTexture(0.03f);
		this.totalStar.SetTransparent(true);
		// The star sits right after the count's measured width. `UpdateInterface` repeats this
		// whenever the count text changes.
		float starX = this.totalLabel.thisTransform.localPosition.x + this.totalLabel.labelScript.GetLeftBottomAndWidthHeight().z;
		Vector3 localPosition4 = this.totalStar.thisTransform.localPosition;
		localPosition4.x = starX;
		this.totalStar.thisTransform.localPosition = localPosition4;
		// Door buttons use indices 10, 11 and 12, which phase 2 routes to
		// `PullHandleOrEnterInRoom`. Their room ids 1, 2 and 3 select the level list and the
		// `statistic.rooms` entry.
		this.door1 = this.CreateDoorway(10, 1, 1f, 0f, 0.817f, 0.881f, "door_barn");
		this.door1.SetRelativeWidthFromTexture();
		this.door1.setTexture(DoorwaySprite.Door, 0.1f, 0.1f, 0.8f, 0.7f, 0f, 0f, "barn_openclose");
		this.door1.setDoorInfo(0.15f, 0.15f, 0.186f, 0.78f, 0.78f, 0f, 1f, 1f, 0.14f, 0.15f, 0.67f, 0.77f, 0f, 0f, 0.78f, 1f);
		this.door1.setTexture(DoorwaySprite.HookUp, 0.48f, 0.95f, 0.04f, 0.029f, 0.5f, 0.5f, "barn_door_nail");
		this.door1.setTexture(DoorwaySprite.Plate, 0.48f, 0.95f, 0.4f, 0.2f, 0.5f, 1f, "door_name");
		this.door1.setTexture(DoorwaySprite.Handle, 0.74f, 0.52f, 0.1f, 0.068f, 0.5f, 1f, "barn_holder");
		this.door1.SetPlateInfo("barn", 50f * barnPlateScale, 0f);
		this.door2 = this.CreateDoorway(11, 2, 1.85f, 0f, 0.727f, 0.867f, "bath_doorhole");
		this.door2.SetRelativeWidthFromTexture();
		this.door2.setTexture(DoorwaySprite.Door, 2.1f, 2.1f, 0.8f, 0.7f, 0f, 0f, "bath_doorc");
		this.door2.setDoorInfo(0.15f, 0.158f, 0.186f, 0.78f, 0.78f, 0f, 1f, 1f, 0.14f, 0.15f, 0.75f, 0.78f, 0f, 0f, 0.78f, 1f);
		this.door2.setTexture(DoorwaySprite.HookDown, 0.36f, 0.83f, 0.04f, 0.029f, 0.5f, 0.5f, "nail_bath_dw");
		this.door2.setTexture(DoorwaySprite.HookUp, 0.5f, 0.96f, 0.04f, 0.029f, 0.5f, 0.5f, "nail_bath_up");
		this.door2.setTexture(DoorwaySprite.Plate, 0.5f, 0.96f, 0.4f, 0.2f, 0.5f, 1f, "door_name");
		this.door2.setTexture(DoorwaySprite.Handle, 0.82f, 0.48f, 0.16f, 0.028f, 0.9f, 0.5f, "bath_holder");
		this.door2.SetPlateInfo("bathroom", 25f * bathPlateScale, plateRotation);
		// The barn door gets no star label. Bathroom and laboratory show fixed texts of 50 and 100
		// next to a star.
		this.door2.SetStarCountLabel("50", 20f);
		this.door2.SetStartTexture(0.4f, -0.85f, 0.13f, 0.15f, "mm_star");
		this.door3 = this.CreateDoorway(12, 3, 2.65f, 0f, 0.727f, 0.867f, "lab_door");
		this.door3.SetRelativeWidthFromTexture();
		this.door3.setTexture(DoorwaySprite.Door, 2.1f, 2.1f, 0.8f, 0.7f, 0f, 0f, "lab_dopenclose");
		this.door3.setDoorInfo(0.13f, 0.155f, 0.186f, 0.78f, 0.78f, 0f, 1f, 1f, 0.14f, 0.15f, 0.73f, 0.78f, 0f, 0f, 0.78f, 1f);
		this.door3.setTexture(DoorwaySprite.HookUp, 0.5f, 0.96f, 0.04f, 0.022f, 0.5f, 0.5f, "lab_dnbolt");
		this.door3.setTexture(DoorwaySprite.Plate, 0.5f, 0.96f, 0.4f, 0.2f, 0.5f, 1f, "door_name");
		this.door3.setTexture(DoorwaySprite.Handle, 0.82f, 0.48f, 0.047f, 0.026f, 0.5f, 0.5f, "lab_doorholder");
		this.door3.SetPlateInfo("laboratory", 20f * labPlateScale, plateRotation);
		this.door3.SetStarCountLabel("100", 20f);
		this.door3.SetStartTexture(0.4f, -0.85f, 0.13f, 0.15f, "mm_star");
		// Option buttons use indices 1 to 4 in phase 5. Music and sound captions start empty and
		// are filled just below from the current gain flags.
		base.CreateLabelButton(1, 0.5f, 0.55f, 0.538f, 0.07f, 0f, 0f, buttonFontSize, 8f, this.ogId, "mmi_button", "reset game");
		this.musicButton = base.CreateLabelButton(2, 0.5f, 0.45f, 0.538f, 0.07f, 0f, 0f, buttonFontSize, 8f, this.ogId, "mmi_button", string.Empty);
		this.soundButton = base.CreateLabelButton(3, 0.5f, 0.35f, 0.538f, 0.07f, 0f, 0f, buttonFontSize, 8f, this.ogId, "mmi_button", string.Empty);
		if (Global.musicGain)
		{
			this.musicButton.caption.SetLocalizationText("music on");
		}
		else
		{
			this.musicButton.caption.SetLocalizationText("music off");
		}
		if (Global.sfxGain)
		{
			this.soundButton.caption.SetLocalizationText("sound on");
		}
		else
		{
			this.soundButton.caption.SetLocalizationText("sound off");
		}
		LabelButtonScript optionsBackButton = base.CreateLabelButton(4, 0.2f, 0.06f, 0.306f, 0.089f, 0.04f, 0f, 30f * backButtonScale, 6f, this.ogId, "mmi_bback", "back");
		optionsBackButton.SetTransparent(true);
		optionsBackButton.SetAnchorPoint(0.6f, 0.5f);
		optionsBackButton.caption.SetAnchorPoint(0.5f, 0.5f);
		// Level panel in group lgId. Its back button gets index 0 and its items get 1 to
		// itemCount, matching the phase 4 branch of `ProcessButton`.
		this.levelPanel = (LevelPanelScript)base.CreateGUIObject(typeof(LevelPanelScript), 0.5f, 0.5f, 4.267f, 2.56f, 0.5f, 0.5f, 0f, 0f, this.lgId);
		this.levelPanel.SetBackButtonTex("mi_bback", "Texture/MainMenu/");
		this.levelPanel.SetStarItemTex("open_star", "open_star_fd", "Texture/MainMenu/");
		this.levelPanel.SetSizeForBackButtonTex(1f, 0.2f);
		this.levelPanel.backButton.index = 0;
		this.levelPanel.backButton.inputHandler = this;
		for (int itemIndex = 0; itemIndex < this.levelPanel.itemCount; itemIndex++)
		{
			this.levelPanel.items[itemIndex].index = itemIndex + 1;
			this.levelPanel.items[itemIndex].inputHandler = this;
		}
		// The spider stays hidden and physically inactive until `SetSpider` hangs it on a rope.
		GameObject spiderObject = new GameObject();
		this.spider = (spiderObject.AddComponent(typeof(SpiderScript)) as SpiderScript);
		this.spider.isGUIObject = false;
		this.spider.SetContentSize2D(30f, 30f);
		this.spider.SetAnchorPoint(0.5f, 0.5f);
		this.spider.thisTransform.parent = this.wallTransform;
		this.spider.SetZOrder(0);
		this.spider.chainToStop = 3;
		this.spider.SetPhysicalActive(false);
		this.spider.SetVisible(false);
		// The rope pool is moved under the scrolling wall so ropes scroll with the sections.
		// `OnLoadLevel` detaches it again.
		this.ropes = Ropes.GetInstance();
		this.ropes.InitRopes();
		this.ropes.ResetRopes();
		this.ropes.SetVisibleRopes(false);
		this.ropes.transform.parent = this.wallTransform;
		this.ropes.transform.position = Vector3.zero;
		float ropesZ = -GFunc.toFloat(255) / 255f;
		Vector3 position = this.ropes.transform.position;
		position.z = ropesZ;
		this.ropes.transform.position = position;
		// On first entry the two splash sprites are shown and `Update` times them. Otherwise the
		// screen follows `Global.mainMenuSceneLoadState`.
		if (!Global.showedLogo)
		{
			Texture2D splashTexture = TextureFactory.GetInstance().FindOrCreateTexture("Zalrizo-splash", "Texture/Splash/");
			this.zalrizoLogo = base.CreateSprite(0.5f, 0.5f, 1f, 1f, 1f, 1f, 0.5f, 0.5f, 0f, 255f, this.sgId, false, null);
			this.zalrizoLogo.SetTexture(splashTexture);
			this.zalrizoLogo.SetContentSize2D(Screen.width * 1.4f, Screen.width / (splashTexture.width * 1f / splashTexture.height) * 1.4f);
			splashTexture = TextureFactory.GetInstance().FindOrCreateTexture("dortador-splash", "Texture/Splash/");
			this.dortaDorLogo = base.CreateSprite(0f, 0.5f, 1f, 1f, 1f, 1f, 0f, 0.5f, 0f, 255f, this.sgId, false, null);
			this.dortaDorLogo.SetTexture(splashTexture);
			this.dortaDorLogo.SetContentSize2D(Screen.width, Screen.width / (splashTexture.width * 1f / splashTexture.height));
			this.ShowSplash();
		}
		else
		{
			// State 0 shows the main menu with the spider over section 0. State 1 reopens the
			// level list of `Global.lastLevelsId`. State 2 shows the main menu, which then scrolls
			// to the next room. Any other value opens no screen here.
			if (Global.mainMenuSceneLoadState != 0)
			{
				if (Global.mainMenuSceneLoadState != 1)
				{
					if (Global.mainMenuSceneLoadState == 2)
					{
						this.ShowMainMenu();
					}
				}
				else
				{
					this.ShowLevels(Global.lastLevelsId);
				}
			}
			else
			{
				// `backFromOption` stops `ShowMainMenu` from placing the spider by `lastLevelsId`,
				// so it can be hung at the title section instead.
				this.backFromOption = true;
				this.ShowMainMenu();
				this.SetSpider(new Vector2(-this.worldScreenWidth * 0.4f, Screen2D.orthographicSize), 0);
			}
			this.OnShowMenu();
		}
		// Runs after the doors and total label exist. `lastSpiderDoor` is reset afterwards,
		// overriding any value `ShowMainMenu` stored, so the next `OnStayAtRoom` compares against
		// door 0.
		this.UpdateInterface();
		this.lastSpiderDoor = 0;
	}

	/// <summary>
	/// Takes the rope pool out of this scene's wall hierarchy just before `ProcessButton` loads the
	/// game scene.
	/// </summary>
	public virtual void OnLoadLevel()
	{
		this.ropes.transform.parent = null;
	}

	/// <summary>
	/// Called when the splash ends, or directly from `Start` when the splash has already been
	/// shown.
	/// </summary>
	public virtual void OnShowMenu()
	{
		this.soundManager.ChangeMusicTo("menu_music", 2f);
	}

	/// <summary>
	/// Hangs the spider on a fresh rope at a point given in wall-local coordinates. State 0 drops
	/// it on a twisted rope with a sound and lets it hang. State 1 places it half a reference
	/// screen to the left of the anchor, state 2 half a reference screen to the right, and in both
	/// it climbs.
	/// </summary>
	public virtual void SetSpider(Vector2 ropePosition, int state)
	{
		RopeScript nextRope = this.ropes.GetNextRope();
		nextRope.isGUIObject = false;
		nextRope.SetContentSize2D(10f, 10f);
		// Converted to world space here, so the anchor follows the wall's current scroll position.
		ropePosition = this.wallTransform.TransformPoint(ropePosition);
		Vector2 spiderPosition = ropePosition;
		switch (state)
		{
		case 0:
			nextRope.LocateTwistedRope(ropePosition, 80f, new Vector2(0.5f, -1f));
			this.soundManager.PlaySound("spider_op", AudioSourceType.Sound, 1f, false);
			break;
		case 1:
			// 160 reference units is half of the 320-wide reference screen set in `Start`.
			spiderPosition.x -= Screen2D.OriginScreenToWorld(160f);
			nextRope.LocateRope(ropePosition, spiderPosition);
			break;
		case 2:
			spiderPosition.x += Screen2D.OriginScreenToWorld(160f);
			nextRope.LocateRope(ropePosition, spiderPosition);
			break;
		}
		// The rope is active but kinematic, so its anchor stays fixed while the spider moves.
		nextRope.SetPhysicalActive(true);
		nextRope.thisRigidbody.isKinematic = true;
		// Any previous rope is destroyed first, so the spider is never attached to two ropes.
		if (this.spider.rope)
		{
			this.spider.DestroyRope(0f);
		}
		this.spider.MoveLegsToBasePosition(true);
		this.spider.SetWorldPosition2D(spiderPosition);
		this.spider.SetRope(nextRope, (NailScript)null);
		this.spider.SetPhysicalActive(true);
		this.spider.SetLegsKinematic(true);
		this.spider.SetVisible(true);
		this.spider.thisRigidbody.velocity = Vector3.zero;
		this.spider.thisRigidbody.angularVelocity = Vector3.zero;
		if (state == 0)
		{
			this.spider.HangRope(0.8f);
		}
		else
		{
			this.spider.ChangeState(SpiderState.Climb);
		}
	}

	/// <summary>
	/// Phase 1. Only the first splash sprite shows, on a white background. `Update` later swaps in
	/// the second sprite and then the menu.
	/// </summary>
	public virtual void ShowSplash()
	{
		this.phase = 1;
		base.SetVisibleGroup(this.sgId, true, false, true);
		this.dortaDorLogo.SetVisible(false);
		this.cam.camera.backgroundColor = Color.white;
	}

	/// <summary>
	/// Phase 3. Shows group kgId and hides the three main buttons, which belong to group mgId.
	/// </summary>
	public virtual void ShowCredits()
	{
		this.phase = 3;
		base.SetVisibleGroup(this.kgId, true, false, false);
		this.playButton.SetVisible(false);
		this.optionButton.SetVisible(false);
		this.creditsButton.SetVisible(false);
	}

	/// <summary>
	/// Phase 2. Shows group mgId, then positions the wall according to the load state. Afterwards
	/// it sets the state to 1, so later calls take the state 1 path.
	/// </summary>
	public virtual void ShowMainMenu()
	{
		this.phase = 2;
		base.SetVisibleGroup(this.mgId, true, false, true);
		switch (Global.mainMenuSceneLoadState)
		{
		case 0:
			// State 0 only chooses the banner variant from the section currently in view.
			this.showFirstSection = (this.GetNearSectionId() == 0);
			if (this.showFirstSection)
			{
				BurstlySDK.ShowView(BurstlyZoneId.BurstlyMainMenuBannerNoAnimation);
			}
			else
			{
				BurstlySDK.ShowView(BurstlyZoneId.BurstlyMainMenuBanner);
			}
			break;
		case 1:
			// State 1 jumps straight to the last room's section, unless the call comes from
			// options or credits, in which case the scroll position is kept.
			if (!this.backFromOption)
			{
				this.QuiMoveCameraToSection(Global.lastLevelsId);
				this.showFirstSection = (this.GetNearSectionId() == 0);
				if (this.showFirstSection)
				{
					BurstlySDK.ShowView(BurstlyZoneId.BurstlyMainMenuBannerNoAnimation);
				}
				else
				{
					BurstlySDK.ShowView(BurstlyZoneId.BurstlyMainMenuBanner);
				}
			}
			break;
		case 2:
			// Jumps to the last room, then animates one section further over 1 second (overriding
			// the 0.5 set in `MoveCameraToSection`). Setting `showFirstSection` true first makes
			// `QuiMoveCameraToSection` show the banner for a non-first section.
			// `tryToOpenNextDoor` asks `OnStayAtRoom` or the door animation to enter the next room
			// when the move ends.
			this.showFirstSection = true;
			this.QuiMoveCameraToSection(Global.lastLevelsId);
			this.showFirstSection = false;
			this.MoveCameraToSection(Global.lastLevelsId + 1);
			this.moveToTime = 1f;
			if (Global.lastLevelsId < Global.maxRoomCount)
			{
				this.tryToOpenNextDoor = true;
			}
			break;
		}
		if (!this.backFromOption)
		{
			// Even room ids share the spider position of the odd one before them. For example, 2
			// maps to 1 and 4 maps to 3, while 0, 1 and 3 stay as they are.
			float spiderDoor = Global.lastLevelsId;
			if (Global.lastLevelsId > 0 && Global.lastLevelsId % 2 == 0)
			{
				spiderDoor = Global.lastLevelsId - 1;
			}
			// Example with W=6 and S=4.8 for door 1: 3 + 4.8 + 0.576 = 8.376 in wall space. The
			// same formula is used in `OnStayAtRoom`.
			this.SetSpider(new Vector2(this.worldScreenWidth * 0.5f + spiderDoor * this.worldSectionWidth + this.worldSectionWidth * 0.12f, Screen2D.orthographicSize), 0);
			this.lastSpiderDoor = Global.lastLevelsId;
			if (Global.lastLevelsId > 0 && Global.lastLevelsId % 2 == 0)
			{
				this.lastSpiderDoor = Global.lastLevelsId - 1;
			}
		}
		this.backFromOption = false;
		Global.mainMenuSceneLoadState = 1;
	}

	/// <summary>
	/// Phase 5. The options group is shown and the main buttons are hidden. The credits button
	/// exists only in the Korean build.
	/// </summary>
	public virtual void ShowOption()
	{
		this.phase = 5;
		base.SetVisibleGroup(this.ogId, true, false, false);
		this.playButton.SetVisible(false);
		this.optionButton.SetVisible(false);
		if (Define.koreanBuild)
		{
			this.creditsButton.SetVisible(false);
		}
	}

	/// <summary>
	/// Phase 4. `levelsId` must be 1 or more because it indexes `statistic.rooms[levelsId - 1]`.
	/// Only 1 to 3 set textures; any other id leaves them null. The spider and its rope are removed
	/// while the panel is shown.
	/// </summary>
	public virtual void ShowLevels(int levelsId)
	{
		this.phase = 4;
		Global.lastLevelsId = levelsId;
		BurstlySDK.ShowView(BurstlyZoneId.BurstlyLevelSelectionBanner);
		RoomInfo roomInfo = null;
		if (this.statistic)
		{
			roomInfo = this.statistic.rooms[levelsId - 1];
		}
		this.spider.SetPhysicalActive(false);
		this.spider.DestroyRope(0f);
		this.spider.SetVisible(false);
		base.SetVisibleGroup(this.lgId, true, false, true);
		string backgroundTex = null;
		string itemTex = null;
		string lockTex = null;
		// The barn uses the brown figure font. The other rooms keep FigureKafel.
		FontName captionFont = FontName.FigureKafel;
		if (levelsId != 1)
		{
			if (levelsId != 2)
			{
				if (levelsId == 3)
				{
					backgroundTex = "lab_back";
					itemTex = "lab_lev_sel";
					lockTex = "lab_lev_sel_lock";
				}
			}
			else
			{
				backgroundTex = "bathroom_back";
				itemTex = "bath_lev_sel";
				lockTex = "bath_lev_sel_lock";
			}
		}
		else
		{
			backgroundTex = "barn_back";
			itemTex = "lev_sel";
			lockTex = "lev_sel_lock";
			captionFont = FontName.FigureBrown;
		}
		this.levelPanel.SetBackgroundTex(backgroundTex, "Texture/");
		this.levelPanel.SetLockTex(lockTex, "Texture/MainMenu/");
		this.levelPanel.SetItemTex(itemTex, "Texture/MainMenu/");
		this.levelPanel.SetCaptionFont(captionFont);
		this.levelPanel.SetBackButtonTile(levelsId);
		this.levelPanel.backButton.caption.SetLocalizationText("back");
		this.levelPanel.backButton.caption.SetFontSizeFactor(35f);
		this.levelPanel.ApplyRoomInfo(roomInfo);
	}

	public virtual void ShowGame()
	{
		base.SetVisibleGroup(this.ggId1, true, false, true);
	}

	/// <summary>
	/// Refreshes the three door states and the total star count from the statistic, then moves the
	/// star icon to follow the new text width. Does nothing if the statistic is missing.
	/// </summary>
	public virtual void UpdateInterface()
	{
		if (this.statistic)
		{
			this.door1.SetOpenDoor(this.statistic.rooms[0].opened);
			this.door2.SetOpenDoor(this.statistic.rooms[1].opened);
			this.door3.SetOpenDoor(this.statistic.rooms[2].opened);
			this.totalLabel.SetText(this.statistic.GetTotalStarCount().ToString());
			float starX = this.totalLabel.thisTransform.localPosition.x + this.totalLabel.labelScript.GetLeftBottomAndWidthHeight().z;
			Vector3 localPosition = this.totalStar.thisTransform.localPosition;
			localPosition.x = starX;
			this.totalStar.thisTransform.localPosition = localPosition;
		}
	}

	/// <summary>
	/// Every doorway belongs to group mgId at depth 7. `index` is what `OnClick` passes on;
	/// `roomId` selects the level list.
	/// </summary>
	public virtual DoorwayScript CreateDoorway(int buttonId, int roomId, float px, float py, float csx, float csy, string doorwayTex)
	{
		DoorwayScript doorwayScript = (DoorwayScript)base.CreateGUIObject(typeof(DoorwayScript), px, py, csx, csy, 0f, 0f, 0f, 7f, this.mgId);
		doorwayScript.SetTexture(doorwayTex, "Texture/MainMenu/");
		doorwayScript.index = buttonId;
		doorwayScript.roomId = roomId;
		doorwayScript.inputHandler = this;
		return doorwayScript;
	}

	/// <summary>
	/// Rounds the scroll offset to a section, measured in section widths. This works even though
	/// section 1 is a full screen wide: with W=6 and S=4.8, section 1 at -6 gives round(1.25)=1,
	/// section 2 at -10.8 gives round(2.25)=2, and section 4 at -20.4 gives round(4.25)=4.
	/// </summary>
	public virtual int GetNearSectionId()
	{
		return (int)Mathf.Abs(Mathf.Round(this.slideShift / this.worldSectionWidth));
	}

	/// <summary>
	/// Handles at most one click per frame: the queued button with the smallest zOrder wins.
	/// Because of `&gt;=`, a tie goes to the button queued later. The queue is cleared every frame
	/// either way.
	/// </summary>
	public virtual void LateUpdate()
	{
		byte lowestZOrder = byte.MaxValue;
		Button2DScript topButton = null;
		foreach (Button2DScript clickedButton in this.clickArgs)
		{
			if (lowestZOrder >= clickedButton.zOrder)
			{
				lowestZOrder = clickedButton.zOrder;
				topButton = clickedButton;
			}
		}
		if (topButton)
		{
			this.ProcessButton(topButton.index);
		}
		if (this.clickArgs.length > 0)
		{
			this.clickArgs.Clear();
		}
	}

	/// <summary>
	/// Only queues the button, so overlapping buttons hit in the same frame are resolved together
	/// in `LateUpdate`.
	/// </summary>
	public override void OnClick(Button2DScript button)
	{
		this.clickArgs.Add(button);
	}

	/// <summary>
	/// An open door resets the wall to section 0 and opens that room's level list. A closed door
	/// plays the locked sound and the handle-pull animation. A null door is ignored.
	/// </summary>
	public virtual void PullHandleOrEnterInRoom(DoorwayScript doorwayScript)
	{
		if (doorwayScript)
		{
			if (doorwayScript.open)
			{
				this.slideShift = 0f;
				this.UpdateSlide();
				this.ShowLevels(doorwayScript.roomId);
				this.soundManager.PlaySound("menu_item", AudioSourceType.Sound, false);
			}
			else
			{
				this.soundManager.PlaySound("door_closed", AudioSourceType.Sound, false);
				doorwayScript.PullHandle();
			}
		}
	}

	/// <summary>
	/// Starts the opening sequence that `Update` drives: it waits for the handle pull to end, then
	/// opens the door. A roomId other than 1 to 3 leaves `currentDoor` unchanged.
	/// </summary>
	public virtual void AnimateOpenRoom(int roomId)
	{
		this.showAnimateOpen = true;
		this.openDoorDelay = 0f;
		switch (roomId)
		{
		case 1:
			this.currentDoor = this.door1;
			break;
		case 2:
			this.currentDoor = this.door2;
			break;
		case 3:
			this.currentDoor = this.door3;
			break;
		}
		this.currentDoor.PullHandle();
	}

	/// <summary>
	/// Clears and saves the statistic, then refreshes the doors and total so they show the reset
	/// state at once.
	/// </summary>
	public virtual void ResetStatistic(string message)
	{
		this.statistic.ResetStatistic();
		this.statistic.SaveStatistic();
		this.UpdateInterface();
		Debug.Log("ResetStatistic");
	}

	/// <summary>
	/// Phases: 2 main menu, 3 credits, 4 level list, 5 options. The same index means different
	/// buttons in different phases.
	/// </summary>
	public virtual void ProcessButton(int buttonId)
	{
		// In phase 2, door indices and 255 are excluded here. Doors play their own sound in
		// `PullHandleOrEnterInRoom`, and credits plays one in its own case.
		if (this.phase != 2 || buttonId <= 3)
		{
			this.soundManager.PlaySound("menu_item", AudioSourceType.Sound, false);
		}
		switch (this.phase)
		{
		case 2:
		{
			switch (buttonId)
			{
			case 1:
				this.MoveCameraToSection(1);
				break;
			case 2:
				this.ShowOption();
				break;
			case 3:
				this.MoveCameraToSection(0);
				break;
			default:
				switch (buttonId)
				{
				case 10:
					this.PullHandleOrEnterInRoom(this.door1);
					break;
				case 11:
					this.PullHandleOrEnterInRoom(this.door2);
					break;
				case 12:
					this.PullHandleOrEnterInRoom(this.door3);
					break;
				case 255:
					this.soundManager.PlaySound("menu_item", AudioSourceType.Sound, false);
					this.ShowCredits();
					break;
				}
				break;
			}
			break;
		}
		case 3:
			if (buttonId == 4)
			{
				this.backFromOption = true;
				this.ShowMainMenu();
			}
			break;
		case 4:
			if (buttonId == 0)
			{
				this.ShowMainMenu();
			}
			else if (buttonId > 0 && buttonId < 26)
			{
				var levelInfo = this.statistic.rooms[Global.lastLevelsId - 1].levels[buttonId - 1];
				// A level whose state is 0 cannot be loaded unless `Define.debug` is set.
				if (levelInfo.state != 0 || Define.debug)
				{
					Global.bonusLevel = (buttonId > 20);
					Global.lastLevelId = buttonId;
					this.OnLoadLevel();
					// The interstitial view is skipped only for levels 1 to 5 of room 1.
					if (!(Global.lastLevelId < 6 && Global.lastLevelsId == 1))
					{
						BurstlySDK.ShowView(BurstlyZoneId.BurstlyGameBeginIntersticial);
					}
					Application.LoadLevel(ScenesList.GameScene);
				}
			}
			break;
		case 5:
		{
			switch (buttonId)
			{
			case 1:
				InternalPlugin.ShowDialogResetStatistic();
				break;
			case 2:
				Global.musicGain = !Global.musicGain;
				Global.SaveGameSetting();
				this.soundManager.SetMute(!Global.musicGain, AudioSourceType.Music);
				// After unmuting, the menu track is restarted if nothing is playing.
				if (Global.musicGain && !this.soundManager.PlayingMusic())
				{
					this.soundManager.ChangeMusicTo("menu_music", 0f);
				}
				if (Global.musicGain)
				{
					this.musicButton.caption.SetLocalizationText("music on");
				}
				else
				{
					this.musicButton.caption.SetLocalizationText("music off");
				}
				break;
			case 3:
				// When sound turns on, menu_item plays again after unmuting, because the one at
				// the top of `ProcessButton` ran while sound was still muted.
				Global.sfxGain = !Global.sfxGain;
				Global.SaveGameSetting();
				this.soundManager.SetMute(!Global.sfxGain, AudioSourceType.Sound);
				if (Global.sfxGain)
				{
					this.soundManager.PlaySound("menu_item", AudioSourceType.Sound, false);
				}
				if (Global.sfxGain)
				{
					this.soundButton.caption.SetLocalizationText("sound on");
				}
				else
				{
					this.soundButton.caption.SetLocalizationText("sound off");
				}
				break;
			case 4:
				this.backFromOption = true;
				this.ShowMainMenu();
				break;
			}
			break;
		}
		}
	}

	/// <summary>
	/// Starts a drag in phase 2: `touchMoved` collects this drag's total shift, and `lastTouchX` is
	/// the reference for per-frame deltas.
	/// </summary>
	public override void OnTouchBegan()
	{
		if (this.phase == 2)
		{
			this.touchMoved = 0f;
			this.lastTouchX = CrossPlatform.GetFirstTouchPosition().x;
		}
	}

	/// <summary>
	/// Jumps to a section with no animation. Ids of roomCount or more are ignored. It switches the
	/// banner view based on `showFirstSection` but does not change that flag.
	/// </summary>
	public virtual void QuiMoveCameraToSection(int sectionId)
	{
		if (sectionId < this.roomCount)
		{
			switch (sectionId)
			{
			case 0:
				this.slideShift = 0f;
				if (!this.showFirstSection)
				{
					BurstlySDK.ShowView(BurstlyZoneId.BurstlyMainMenuBannerNoAnimation);
				}
				break;
			case 1:
				// Section 1 is one full screen width left. Each further section adds one section
				// width: with W=6 and S=4.8, section 2 is -10.8 and section 3 is -15.6.
				this.slideShift = -(sectionId * this.worldScreenWidth);
				if (this.showFirstSection)
				{
					BurstlySDK.ShowView(BurstlyZoneId.BurstlyMainMenuBanner);
				}
				break;
			default:
				this.slideShift = -this.worldScreenWidth - (sectionId - 1) * this.worldSectionWidth;
				if (this.showFirstSection)
				{
					BurstlySDK.ShowView(BurstlyZoneId.BurstlyMainMenuBanner);
				}
				break;
			}
			this.UpdateSlide();
		}
	}

	/// <summary>
	/// Sets up a 0.5 second linear move from the current offset. `Update` carries it out in phase 2
	/// once no touch is held.
	/// </summary>
	public virtual void MoveCameraToSection(int sectionId)
	{
		if (sectionId < this.roomCount)
		{
			this.moveToTime = 0.5f;
			this.currentMoveToTime = 0f;
			this.fromX = this.slideShift;
			switch (sectionId)
			{
			case 0:
				this.toX = 0f;
				break;
			case 1:
				this.toX = -(sectionId * this.worldScreenWidth);
				break;
			default:
				this.toX = -this.worldScreenWidth - (sectionId - 1) * this.worldSectionWidth;
				break;
			}
		}
	}

	/// <summary>
	/// If the last frame moved the wall, it rounds back to the section where the drag started
	/// (`slideShift` minus `touchMoved`) and targets one section lower for a rightward drag or one
	/// higher for a leftward one, clamped to 0 to roomCount-1. With no movement it animates to the
	/// nearest section.
	/// </summary>
	public override void OnTouchEnded()
	{
		if (this.phase == 2)
		{
			if (this.moved != 0f)
			{
				float nextSection = Mathf.Abs(Mathf.Round((this.slideShift - this.touchMoved) / this.worldSectionWidth));
				if (this.moved >= 0f)
				{
					nextSection = (float)((int)Mathf.Max(nextSection - 1f, 0f));
				}
				else
				{
					nextSection = (float)((int)Mathf.Min(nextSection + 1f, this.roomCount - 1));
				}
				int sectionId = (int)nextSection;
				switch (sectionId)
				{
				case 0:
					this.toX = 0f;
					break;
				case 1:
					this.toX = -(sectionId * this.worldScreenWidth);
					break;
				default:
					this.toX = -this.worldScreenWidth - (sectionId - 1) * this.worldSectionWidth;
					break;
				}
				this.lastSectionId = sectionId;
			}
			else
			{
				this.MoveCameraToSection(this.GetNearSectionId());
			}
		}
	}

	/// <summary>
	/// `GetNearSectionId` cannot be negative, so only the upper bound actually filters here.
	/// </summary>
	public virtual void UpdateCurrentSection()
	{
		int nearSectionId = this.GetNearSectionId();
		if (nearSectionId > -1 && nearSectionId < this.roomCount)
		{
			this.OnStayAtRoom(nearSectionId);
		}
	}

	/// <summary>
	/// Called when scrolling settles on a section. It re-hangs the spider when the spider position
	/// changes, climbing in the direction of travel. It then opens a newly unlocked door, or enters
	/// the room if `tryToOpenNextDoor` is set.
	/// </summary>
	public virtual void OnStayAtRoom(int roomId)
	{
		int roomIndex = roomId - 1;
		float spiderDoor = roomId;
		if (roomId > 0 && roomId % 2 == 0)
		{
			spiderDoor = roomId - 1;
		}
		if (this.lastSpiderDoor != spiderDoor)
		{
			this.lastSpiderDoor = (int)spiderDoor;
			int spiderState = 0;
			// State 1 when moving to a higher room, 2 when moving to a lower one. State 0 applies
			// only when `lastDoorId` already equals `roomId`.
			if (this.lastDoorId < roomId)
			{
				spiderState = 1;
			}
			if (this.lastDoorId > roomId)
			{
				spiderState = 2;
			}
			this.lastDoorId = roomId;
			if (roomId == 0)
			{
				this.SetSpider(new Vector2(-this.worldScreenWidth * 0.4f, Screen2D.orthographicSize), spiderState);
				if (!this.showFirstSection)
				{
					BurstlySDK.ShowView(BurstlyZoneId.BurstlyMainMenuBannerNoAnimation);
					this.showFirstSection = true;
				}
			}
			else
			{
				this.SetSpider(new Vector2(this.worldScreenWidth * 0.5f + spiderDoor * this.worldSectionWidth + this.worldSectionWidth * 0.12f, Screen2D.orthographicSize), spiderState);
				if (this.showFirstSection)
				{
					BurstlySDK.ShowView(BurstlyZoneId.BurstlyMainMenuBanner);
					this.showFirstSection = false;
				}
			}
		}
		// With roomCount 5 this covers rooms 1 to 3, the only sections with doors.
		if (this.statistic && roomId > 0 && roomId < this.roomCount - 1)
		{
			RoomInfo roomInfo = this.statistic.rooms[roomIndex];
			// A room opens once: the flag is saved before the animation, so later visits skip
			// this. The early return leaves entry to `Update` after the animation.
			if ((roomInfo.enable || Define.debug) && !roomInfo.opened)
			{
				roomInfo.opened = true;
				this.statistic.SaveStatistic();
				this.AnimateOpenRoom(roomId);
				return;
			}
			DoorwayScript doorwayScript = null;
			if (roomId != 1)
			{
				if (roomId != 2)
				{
					if (roomId == 3)
					{
						doorwayScript = this.door3;
					}
				}
				else
				{
					doorwayScript = this.door2;
				}
			}
			else
			{
				doorwayScript = this.door1;
			}
			if (doorwayScript && this.tryToOpenNextDoor)
			{
				this.tryToOpenNextDoor = false;
				this.PullHandleOrEnterInRoom(doorwayScript);
			}
		}
	}

	/// <summary>
	/// Moves the wall to `slideShift`. Past section 1, the back button is shifted by -(W +
	/// slideShift) so its world x stays at origin - W. Example with W=6 and slideShift=-10.8: local
	/// x = origin + 4.8, world x = origin - 6.
	/// </summary>
	public virtual void UpdateSlide()
	{
		Vector3 localPosition = this.wallTransform.localPosition;
		localPosition.x = this.slideShift;
		this.wallTransform.localPosition = localPosition;
		if (this.wallTransform.localPosition.x < -this.worldScreenWidth)
		{
			float backButtonX = this.backButtonOriginX - this.worldScreenWidth - this.slideShift;
			Vector3 localPosition2 = this.backButton.thisTransform.localPosition;
			localPosition2.x = backButtonX;
			this.backButton.thisTransform.localPosition = localPosition2;
		}
		else
		{
			Vector3 localPosition3 = this.backButton.thisTransform.localPosition;
			localPosition3.x = this.backButtonOriginX;
			this.backButton.thisTransform.localPosition = localPosition3;
		}
	}

	/// <summary>
	/// Exactly one mode runs each frame, in order: splash timing, door-open animation, or normal
	/// menu input.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if (!Global.showedLogo)
		{
			// A new press sets the timer to 2, so the frame's increment pushes it past 2 and the
			// splash advances at once. Holding the press does not repeat, because `touchOnSplash`
			// stays set.
			if (CrossPlatform.GetInput())
			{
				if (!this.touchOnSplash)
				{
					this.touchOnSplash = true;
					this.splashTime = 2f;
				}
			}
			else
			{
				this.touchOnSplash = false;
			}
			// Advances every 2 seconds: splashId 1 swaps to the second splash on black, splashId 2
			// shows the menu.
			this.splashTime += Time.deltaTime;
			if (this.splashTime > 2f)
			{
				this.splashTime = 0f;
				this.splashId++;
				if (this.splashId == 1)
				{
					this.dortaDorLogo.SetVisible(true);
					this.zalrizoLogo.SetVisible(false);
					this.cam.camera.backgroundColor = Color.black;
				}
				else if (this.splashId == 2)
				{
					this.backFromOption = true;
					this.ShowMainMenu();
					this.OnShowMenu();
					Global.showedLogo = true;
					this.SetSpider(new Vector2(-this.worldScreenWidth * 0.4f, Screen2D.orthographicSize), 0);
				}
			}
		}
		else if (this.showAnimateOpen)
		{
			// Waits until the handle pull has finished, then opens the door and lets 0.2 seconds
			// pass before entering, if requested.
			if (!this.currentDoor.pullHandle && !this.currentDoor.open)
			{
				this.soundManager.PlaySound("door_open", AudioSourceType.Sound, false);
				this.currentDoor.SetOpenDoor(true);
				this.openDoorDelay = 0.2f;
			}
			if (this.openDoorDelay > 0f)
			{
				this.openDoorDelay -= Time.deltaTime;
				if (this.openDoorDelay <= 0f)
				{
					this.showAnimateOpen = false;
					if (this.tryToOpenNextDoor)
					{
						this.tryToOpenNextDoor = false;
						this.PullHandleOrEnterInRoom(this.currentDoor);
					}
				}
			}
		}
		else
		{
			// The Android back key scrolls to section 0 from the main menu, quits when already
			// there, and returns to the main menu from the level list or options.
			if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
			{
				this.soundManager.PlaySound("menu_item", AudioSourceType.Sound, false);
				switch (this.phase)
				{
				case 2:
					if (this.GetNearSectionId() != 0)
					{
						this.MoveCameraToSection(0);
					}
					else
					{
						Application.Quit();
					}
					break;
				default:
					switch (this.phase)
					{
					case 4:
						this.ShowMainMenu();
						break;
					case 5:
						this.backFromOption = true;
						this.ShowMainMenu();
						break;
					}
					break;
				}
			}
			// While a touch is held the wall follows the finger. After release it glides by the
			// last delta until it passes `toX`, then snaps. Otherwise it runs any timed move.
			if (this.phase == 2)
			{
				if (CrossPlatform.GetInput())
				{
					// Skipped while a press held from the splash is still down, so that press does
					// not drag the wall.
					if (!this.touchOnSplash)
					{
						// Converts finger movement to wall units using the section width. Example:
						// 80 pixels on a 320-wide screen with S=4.8 moves the wall 1.2.
						this.moved = (CrossPlatform.GetFirstTouchPosition().x - this.lastTouchX) / Screen.width * this.worldSectionWidth;
						this.lastTouchX = CrossPlatform.GetFirstTouchPosition().x;
						Vector2 wallPosition = this.wallTransform.localPosition;
						// The left limit is the last section's offset: with W=6, S=4.8 and 5
						// rooms, -6 - 3*4.8 = -20.4.
						float leftLimit = -this.worldScreenWidth - Mathf.Max(0, this.roomCount - 2) * this.worldSectionWidth;
						float rightLimit = 0f;
						if (wallPosition.x + this.moved < leftLimit)
						{
							this.moved = leftLimit - wallPosition.x;
						}
						if (wallPosition.x + this.moved > rightLimit)
						{
							this.moved = rightLimit - wallPosition.x;
						}
						this.touchMoved += this.moved;
						this.slideShift += this.moved;
						this.UpdateSlide();
					}
				}
				else
				{
					this.touchOnSplash = false;
					if (this.moved != 0f)
					{
						// Snaps once the next step would cross `toX`, so the glide never
						// overshoots the target section.
						if ((this.moved < 0f && this.slideShift + this.moved < this.toX) || (this.moved > 0f && this.slideShift + this.moved > this.toX))
						{
							this.slideShift = this.toX;
							this.moved = 0f;
							this.UpdateCurrentSection();
						}
						this.slideShift += this.moved;
						this.UpdateSlide();
					}
					// Linear move from `fromX` to `toX`. On the frame that passes the duration,
					// progress is forced to 1, the move is cleared, and the section is processed.
					if (this.moveToTime > 0f)
					{
						this.currentMoveToTime += Time.deltaTime;
						float progress = this.currentMoveToTime / this.moveToTime;
						if (this.currentMoveToTime > this.moveToTime)
						{
							progress = 1f;
							this.moveToTime = 0f;
						}
						this.slideShift = GFunc.LerpFloat(this.fromX, this.toX, progress);
						this.UpdateSlide();
						if (progress == 1f)
						{
							this.UpdateCurrentSection();
						}
					}
				}
			}
		}
	}

	public virtual void Main()
	{
	}

	public Texture2D tex;

	public GameObject obj;

	public GameObject cam;

	private Transform guiTransform;

	private Transform wallTransform;

	private LabelButtonScript playButton;

	private LabelButtonScript optionButton;

	private LabelButtonScript backButton;

	private LabelButtonScript musicButton;

	private LabelButtonScript soundButton;

	private Label2DScript totalText;

	private Label2DScript totalLabel;

	private Sprite2DScript totalStar;

	/// <summary>
	/// Local x of the back button at section 0; `UpdateSlide` offsets from it.
	/// </summary>
	private float backButtonOriginX;

	private Sprite2DScript koreanLabel;

	private LabelButtonScript creditsButton;

	private DoorwayScript door1;

	private DoorwayScript door2;

	private DoorwayScript door3;

	private DoorwayScript currentDoor;

	private LevelPanelScript levelPanel;

	private StarPanelScript starsPanel;

	private SpiderScript spider;

	/// <summary>
	/// Spider position index (odd room id or 0) of the current spider rope. The spider is re-hung
	/// only when this changes.
	/// </summary>
	private int lastSpiderDoor;

	/// <summary>
	/// Room the spider last moved to; decides whether it climbs in from the left or the right.
	/// </summary>
	private int lastDoorId;

	private Sprite2DScript zalrizoLogo;

	private Sprite2DScript dortaDorLogo;

	private int splashId;

	/// <summary>
	/// Seconds since the current splash image appeared.
	/// </summary>
	private float splashTime;

	private bool touchOnSplash;

	private int roomCount;

	private float lastTouchX;

	/// <summary>
	/// Width of one scroll section: 0.8 of the visible world width.
	/// </summary>
	public float worldSectionWidth;

	public float worldScreenWidth;

	private float fromX;

	/// <summary>
	/// Target offset of the current glide or timed move.
	/// </summary>
	private float toX;

	/// <summary>
	/// Current horizontal offset of the wall. It is 0 at section 0 and negative further right.
	/// </summary>
	public float slideShift;

	/// <summary>
	/// Wall shift of the last frame, both while dragging and while gliding after release.
	/// </summary>
	public float moved;

	public float touchMoved;

	/// <summary>
	/// Duration of the timed move; 0 means no move is running.
	/// </summary>
	public float moveToTime;

	private int lastSectionId;

	private float currentMoveToTime;

	private bool showAnimateOpen;

	private float openDoorDelay;

	/// <summary>
	/// When set, the next room that is settled on or finishes opening is entered directly.
	/// </summary>
	private bool tryToOpenNextDoor;

	/// <summary>
	/// Makes the next `ShowMainMenu` keep the scroll position and spider; the flag is cleared
	/// there.
	/// </summary>
	private bool backFromOption;

	/// <summary>
	/// True while the banner variant for section 0 is shown.
	/// </summary>
	private bool showFirstSection;

	/// <summary>
	/// Buttons clicked this frame, resolved and cleared in `LateUpdate`.
	/// </summary>
	private Array clickArgs;

	private int mgId;

	private int lgId;

	private int ggId1;

	private int ogId;

	private int sgId;

	private int kgId;

	private SoundManagerScript soundManager;

	private GameStatistic statistic;

	private Ropes ropes;
}
