/*
 * Runs one level of the spider-and-rope game: Start builds the HUD, pause and result button
 * groups, the background and glass sprites, the rope pool and the help and catch-fly helpers, then
 * loads the level map chosen by Global.lastLevelsId and Global.lastLevelId into scene objects.
 * Play is driven by gameState: ChangeGameState does the one-time setup for a state, and Update
 * advances it each frame, moving through Zoom, Play, Anim and Result, or WaitForRestart and back
 * to Zoom. Map objects sit in commonObjects, extra ones in additionalObjects, and events, touches
 * and visibility changes go through both lists in turn. Button clicks go to OnClick by button
 * index, and camera zoom changes are passed on to every GUI control.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using System.Xml;
using static UnityScript.Lang.UnityBuiltins;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class GameManagerScript : GameInterfaceScript
{
	
	/// <summary>
	/// Its transform is the parent of the GUI root, so HUD controls move with the view. Its
	/// orthographicSize is animated by the Zoom state and watched through lastOrthoSize.
	/// </summary>
	public Camera orthographicCamera;
	/// <summary>
	/// Empty object parented to the camera. SetControlsTransform puts the created GUI controls
	/// under it, and the star rain is created under it too.
	/// </summary>
	private Transform guiTransform;
	private Transform sceneTransform;
	private Transform cameraTransform;
	private TileLabelButtonScript sceneMenuButton;
	private TileLabelButtonScript sceneRestartButton;
	private Sprite2DScript backgroundSprite;
	private Sprite2DScript glassSprite;
	private TileLabelButtonScript continueButton;
	private TileLabelButtonScript skipButton;
	private TileLabelButtonScript levelSelectButton;
	private TileLabelButtonScript menuButton;
	private TileLabelButtonScript goonButton;
	private TileLabelButtonScript restartButton;
	private TileLabelButtonScript menu2Button;
	private GameStarPanelScript starsPanel;
	private ResultPanelScript resultPanel;
	private Sprite2DScript shadowSprite;
	private Label2DScript bestScoreText;
	private Label2DScript bestScoreLabel;
	private Label2DScript levelIdLabel;
	public GameState gameState;
	public SpiderScript spider;
	public FlyScript fly;
	/// <summary>
	/// Last orthographic size seen by Update. When the camera size differs from it, Screen2D is
	/// updated and every control gets OnChangeScreenSize.
	/// </summary>
	private float lastOrthoSize;
	/// <summary>
	/// Start point of the swipe segment that is tested against the spider's rope. It is set on
	/// touch begin and then trails the finger during Play.
	/// </summary>
	private Vector2 intersectStart;
	/// <summary>
	/// Hold time, 0.5 s from Start, after which intersectStart jumps 90% of the way toward the
	/// current touch.
	/// </summary>
	private float intersectTime;
	private float currentIntersectTime;
	private Array clickArgs;
	/// <summary>
	/// Group ids passed to SetVisibleGroup: mgId holds the in-game HUD, pgId the pause menu and
	/// best score, rgId the result panel and its buttons.
	/// </summary>
	private int mgId = 1;
	private int pgId = 2;
	private int rgId = 3;
	/// <summary>
	/// Objects parsed from the map file. They stay in place on a restart and are reset through the
	/// GameReset event instead.
	/// </summary>
	public BuiltinAarray commonObjects;
	/// <summary>
	/// The spider nest and objects added through AddSceneObject. On a restart the entries flagged
	/// destroyOnReloadLevel are destroyed and removed.
	/// </summary>
	public MutableArray additionalObjects;
	/// <summary>
	/// Most stars the level can give, 3 or 5. It sizes the star panels and caps currentStarCount in
	/// CatchStar.
	/// </summary>
	private int starCount = 0;
	private int currentStarCount = 0;
	private int level_n = 0;
	private int stars_n = 0;
	private int vstars_n = 0;
	private float timeon = 0;
	private float score = 0;
	private bool bestScore = false;
	/// <summary>
	/// Spider map position raised 36 origin-screen units. The nest is placed there, and Play drops
	/// the spider in 6 units above it.
	/// </summary>
	private Vector2 spiderStartPosition;
	/// <summary>
	/// World-space rectangle the spider must stay inside during Play. Leaving it starts
	/// WaitForRestart.
	/// </summary>
	private Rect deadRect;
	/// <summary>
	/// Bottom-left corner of the level area in origin-screen units, with y already flipped against
	/// 960 in LoadLevelByName.
	/// </summary>
	private Vector2 levelOffset;
	private Vector2 backgroundOffset;
	private Vector2 backgroundWorldSize;
	private Vector2 backgroundWorldOffset;
	/// <summary>
	/// Camera position minus background position, captured on entering Anim or WaitForRestart. From
	/// then on the background keeps this fixed offset from the camera instead of using parallax.
	/// </summary>
	private Vector2 backgroundWorldOffset2;
	private Vector2 levelSize;
	/// <summary>
	/// Level bounds in world units laid out like GetCameraEdge: x left, y right, z top, w bottom.
	/// Play clamps the camera so its edges stay inside these.
	/// </summary>
	public Vector4 worldLevelEdge;
	/// <summary>
	/// Level area shrunk on each side by the camera's half extents at originOrthoSize, which gives
	/// the range the camera centre can take. It is filled in on entering Zoom.
	/// </summary>
	private Rect worldCameraMoveRect;
	/// <summary>
	/// False while a map loads or when the map asset is missing. While false, ChangeGameState only
	/// records the state, and Update stops after base.Update.
	/// </summary>
	private bool levelIsLoad = false;
	/// <summary>
	/// True only for level 1 of room 1. The intro clip then plays instead of the zoom, and a touch
	/// end, the Android back key or the clip's end calls StopFirstLevel.
	/// </summary>
	private bool showFirstLevelClip = false;
	/// <summary>
	/// Restarts counted by ResetCurrentLevel. OnClick uses it to show an interstitial on every
	/// third restart pressed in a row, and StartNextLevel sets it back to 0.
	/// </summary>
	private int restartCount = 0;
	private float zoomDelay;
	private float zoomTime;
	private float currentZoomTime;
	private Vector2 initialCameraPosition;
	private Vector2 initialCameraWorldPosition;
	private float initialCameraZoom;
	/// <summary>
	/// cam_spos, cam_pos and cam_fpos are view offsets used only for the background parallax.
	/// cam_spos comes from the map's start point, cam_fpos from the zoomed-in start point, and
	/// cam_pos is recomputed each frame between them.
	/// </summary>
	private Vector2 cam_spos;
	private Vector2 cam_pos;
	private Vector2 cam_fpos;
	private Vector2 lev_shift;
	private float lev_width;
	private float lev_height;
	/// <summary>
	/// Seconds spent in Play. It times the fade-out of the level number and gives the time part of
	/// the score.
	/// </summary>
	private float levelPassedTime = 0;
	private float currentLevelLabelHideTime = 0;
	private Vector2 finalCameraPosition;
	/// <summary>
	/// Centre of the view when the zoom ends. Camera snap mode 1 keeps pulling the camera back
	/// toward it during Play.
	/// </summary>
	public Vector2 finalCameraWorldPosition;
	private Vector2 startCameraPosition;
	private Vector2 finishCameraPosition;
	private float moveCameraTime;
	private float currentMoveCameraTime;
	/// <summary>
	/// restartLevelTime and currentRestartLevelTime hold the delay before WaitForRestart reloads
	/// the level: 1 s, set in OnLeaveSpiderLevelArea.
	/// </summary>
	private float restartLevelTime;
	private float currentRestartLevelTime;
	/// <summary>
	/// Per-level camera modes read from the map, one per axis. During Play, 1 eases the camera
	/// toward finalCameraWorldPosition, 2 locks the camera to the spider once getSnap is set, and 3
	/// makes the parallax follow the spider.
	/// </summary>
	private int cameraSnapX = 0;
	private int cameraSnapY = 0;
	/// <summary>
	/// Latches set once the camera centre has reached or passed the spider on that axis, judged by
	/// the sign of currentSnapX or currentSnapY taken when Play starts. ResetGameInfo clears them.
	/// </summary>
	public bool getSnapX = false;
	public bool getSnapY = false;
	private float currentSnapX;
	private float currentSnapY;
	public bool isPause;
	/// <summary>
	/// Shadow alpha reached in the Anim fade, so that ResumeGame can restore it after a pause.
	/// </summary>
	private float shadowAlpha;
	private string mapDir = string.Empty;
	private float levelScore;
	private float starScore;
	private float timeScore;
	private bool highScore = false;
	/// <summary>
	/// The level number stays fully visible for 3 s of Play, then fades out over levelLabelHideTime
	/// (1 s).
	/// </summary>
	private float levelLabelShowTime = 3;
	private float levelLabelHideTime = 1;
	
#region Private Members
	
	/// <summary>
	/// Orthographic size the zoom ends at. The parallax zoomFactor is measured against it.
	/// </summary>
	private float originOrthoSize = 6;
	/// <summary>
	/// Texture size used to tile the glass. The tile count is (levelSize + 960) / 512 per axis.
	/// </summary>
	private Vector2 glassContentSize = new Vector2(512, 512);
	/// <summary>
	/// Background texture size in origin-screen units. The sprite is drawn at 1.2 times this size.
	/// </summary>
	private Vector2 backContentSize = new Vector2(1024, 1024);
	public GameObject sphere;
	private FirstLevelClipScript firstLevelClip;
	private CatchFlyClipScript catchFlyClip;
	private Object2DScript body;
	private ClipSpiderLegScript sl;
	private HelpLabelScript helpLabel;
	private Ropes ropes;
	private SoundManagerScript soundManager;
	private GameStatistic statistic;
	private TapLineScript tapLine;
	
#endregion
	
	public override void Start()
	{
		// Base setup runs first. Screen2D is then given the camera before anything converts
		// between screen and world units.
		base.Start();
		Global.InitCommonCode();
		Screen2D.SetOrthographicCamera(this.orthographicCamera);
		Screen2D.UpdateOrthographicSize();
		this.soundManager = SoundManagerScript.GetInstance();
		this.statistic = GameStatistic.GetInstance();
		// Starting value for lastOrthoSize. The first Update whose camera size differs from 5
		// refreshes Screen2D and the controls.
		this.lastOrthoSize = 5;
		this.intersectTime = 0.5F;
		this.cameraTransform = this.orthographicCamera.gameObject.transform;
		guiTransform = new GameObject().transform;
		guiTransform.parent = this.cameraTransform;
		guiTransform.position = Vector3.zero;
		// Draws the swipe line. It is switched on only while in Play, and off in Anim and by
		// ResetInterface.
		this.tapLine = new GameObject().AddComponent(typeof(TapLineScript)) as TapLineScript;
		// resourcePath is switched around batches of creation calls: Game textures for the HUD,
		// MainMenu textures for the pause and result buttons, then Game again.
		this.resourcePath = "Texture/Game/";
		this.SetControlsTransform(guiTransform);
		// Korean, Japanese and Chinese use the Unity font with black text. Japanese also scales
		// the menu button caption to 28 × 0.9 = 25.2.
		float fontScale = 1f;
		var language = Localization.GetInstance().currentLanguage;
		if (language == LocalizationLang.KO)
		{
			Global.useUnityFont = true;
			LabelScript.defaultTextColor = Color.black;
		}
		else if (language == LocalizationLang.JA)
		{
			Global.useUnityFont = true;
			LabelScript.defaultTextColor = Color.black;
			fontScale = 0.9f;
		}
		else if (language == LocalizationLang.ZH)
		{
			Global.useUnityFont = true;
			LabelScript.defaultTextColor = Color.black;
		}
		this.commonObjects = new BuiltinAarray();
		this.additionalObjects = new MutableArray();
		// The menu button is anchored top-left with a 10 px margin. The restart button is placed
		// to its right with a further 10 px gap.
		this.sceneMenuButton = this.CreateTileLabelButton(1, 0.020f, 0.930f, 0.2100f, 0.05f, 28 * fontScale, 0.2f, 200, this.mgId, "menu_im", "menu");
		this.sceneMenuButton.SetTileForButton(Global.lastLevelsId);
		this.sceneMenuButton.SetAnchorPoint(0, 1);
		this.sceneMenuButton.SetPosition2D(10, Screen.height - 10);
		this.sceneRestartButton = this.CreateTileLabelButton(2, 0.27f, 0.93f, 0.105f, 0.05f, 36, 0.2f, 200, this.mgId, "restart_im", string.Empty);
		this.sceneRestartButton.SetTileForButton(Global.lastLevelsId);
		this.sceneRestartButton.SetAnchorPoint(0, 1);
		this.sceneRestartButton.SetPosition2D(10 + sceneMenuButton.contentSize.x + 10, Screen.height - 10);
		this.levelIdLabel = this.CreateGUIObject(typeof(Label2DScript), 0.1f, 0.07f, 0, 0, 0.5f, 0.5f, 0, 8, this.mgId) as Label2DScript;
		this.levelIdLabel.labelScript.SetFont(FontName.FigureNormal);
		this.levelIdLabel.SetFontSizeFactor(30);
		// The star panel is anchored top-right with a 10 px margin. SetTexTile selects the room's
		// tile row.
		this.starsPanel = this.CreateGUIObject(typeof(GameStarPanelScript), 0.630f, 0.930f, 0.346f, 0.05f, 0, 0, 0, 200, this.mgId) as GameStarPanelScript;
		this.starsPanel.SetAnchorPoint(1, 1);
		this.starsPanel.SetTexture("bonus_im", "Texture/Game/");
		this.starsPanel.SetStarItemTex("bonus_star_im", "bonus_star_im_fd", "Texture/Game/");
		this.starsPanel.SetTexTileY(0.2f);
		this.starsPanel.SetTexTile(Global.lastLevelsId);
		this.starsPanel.SetPosition2D(Screen.width - 10, Screen.height - 10);
		// Full-screen black overlay at z 254, hidden at first. A pause shows it at alpha 1, and
		// Anim fades it in from 0.
		this.shadowSprite = this.CreateSprite(0, 0, 1, 1, 1, 1, 0, 0, 0, 254, 0, false, "black");
		this.shadowSprite.SetTransparent(true);
		this.shadowSprite.SetVisible(false);
		Sprite2DScript bestBackSprite = CreateSprite(0.5f, 1, 0.785f, 0.114f, 1f, 1f, 0.5f, 1, 0, 221, this.pgId, false, "best_back");
		bestBackSprite.SetTransparent(true);
		bestBackSprite.SetRelativeWidthFromTexture();
		this.bestScoreText = this.CreateGUIObject(typeof(Label2DScript), 0.5f, 0.96f, 0, 0, 1, 0.5f, 0, 220, this.pgId) as Label2DScript;
		this.bestScoreText.SetFontSizeFactor(25);
		this.bestScoreText.labelScript.SetAlignment(TextAlignment.Center);
		this.bestScoreText.SetLocalizationText("best score:");
		this.bestScoreText.labelScript.SetTextColor(Color.white);
		this.bestScoreLabel = this.CreateGUIObject(typeof(Label2DScript), 0.51f, 0.96f, 0, 0, 0, 0.5f, 0, 220, this.pgId) as Label2DScript;
		this.bestScoreLabel.labelScript.SetFont(FontName.FigureNormal);
		this.bestScoreLabel.SetFontSizeFactor(20);
		this.resourcePath = "Texture/MainMenu/";
		// Pause menu buttons with indices 3 to 6, which OnClick maps to continue, skip, select
		// level and main menu.
		this.continueButton = this.CreateTileLabelButton(3, 0.5f, 0.7f, 0.673f, 0.087f, 36, 0.2f, 220, this.pgId, "mi_button", "continue");
		this.skipButton = this.CreateTileLabelButton(4, 0.5f, 0.6f, 0.673f, 0.087f, 36, 0.2f, 220, this.pgId, "mi_button", "skip level");
		this.levelSelectButton = this.CreateTileLabelButton(5, 0.5f, 0.5f, 0.673f, 0.087f, 36, 0.2f, 220, this.pgId, "mi_button", "select level");
		this.menuButton = this.CreateTileLabelButton(6, 0.500f, 0.4f, 0.673f, 0.087f, 36, 0.2f, 220, this.pgId, "mi_button", "main menu");
		this.continueButton.SetTileForButton(Global.lastLevelsId);
		this.skipButton.SetTileForButton(Global.lastLevelsId);
		this.levelSelectButton.SetTileForButton(Global.lastLevelsId);
		this.menuButton.SetTileForButton(Global.lastLevelsId);
		this.resultPanel = this.CreateGUIObject(typeof(ResultPanelScript), 0.5F, 0.7f, 0.703f, 0.429f, 0.5f, 0.5f, 0, 230, this.rgId) as ResultPanelScript;
		this.resultPanel.SetStarItemTex("star_stay", "star_stay_fd", "Texture/Game/");
		this.resultPanel.SetPanelTex("mb_line", "star_glow", "mt_hiscore", "Texture/Game/");
		// The result buttons reuse index 2 for restart and index 5 for select level, so OnClick
		// treats them like the HUD restart and the pause-menu level select.
		this.goonButton = this.CreateTileLabelButton(7, 0.5f, 0.4f, 0.673f, 0.087f, 36, 0.2f, 230, this.rgId, "mi_button", "next");
		this.restartButton = this.CreateTileLabelButton(2, 0.5f, 0.3f, 0.673f, 0.087f, 36, 0.2f, 230, this.rgId, "mi_button", "restart");
		this.menu2Button = this.CreateTileLabelButton(5, 0.500f, 0.2f, 0.673f, 0.087f, 36, 0.2f, 230, this.rgId, "mi_button", "select level");
		this.resourcePath = "Texture/Game/";
		this.goonButton.SetTileForButton(Global.lastLevelsId);
		this.restartButton.SetTileForButton(Global.lastLevelsId);
		this.menu2Button.SetTileForButton(Global.lastLevelsId);
		this.backgroundWorldSize = Screen2D.OriginScreenToWorld(this.backContentSize);
		// The background is a scene sprite rather than a GUI sprite, placed at z = 1 behind the
		// level. Update moves it for parallax.
		this.backgroundSprite = new GameObject().AddComponent(typeof(Sprite2DScript)) as Sprite2DScript;
		this.backgroundSprite.isGUIObject = false;
		this.backgroundSprite.SetAnchorPoint(0, 0);
		this.backgroundSprite.SetContentSize2D(this.backContentSize * 1.2f);
		Vector3 backgroundStartPosition = this.backgroundSprite.thisTransform.position;
		backgroundStartPosition.z = 1;
		this.backgroundSprite.thisTransform.position = backgroundStartPosition;
		// Glass overlay drawn over the level at z order 254. LoadLevelByName sizes and tiles it
		// per map.
		this.glassSprite = new GameObject().AddComponent(typeof(Sprite2DScript)) as Sprite2DScript;
		this.glassSprite.isGUIObject = false;
		this.glassSprite.SetAnchorPoint(0, 0);
		this.glassSprite.SetZOrder(254);
		this.glassSprite.SetTransparent(true);
		// The catch-fly clip and help label are not in either object list, and reloads don't
		// destroy them. ApplyEventForSceneObjects calls them directly.
		this.catchFlyClip = CreateSceneObject(typeof(CatchFlyClipScript), 600, 600, 100, 100, 0.5f, 0.5f, 0, 240) as CatchFlyClipScript;
		this.catchFlyClip.destroyOnReloadLevel = false;
		this.helpLabel = CreateSceneObject(typeof(HelpLabelScript), 0, 0, 0, 0, 0, 0, 0, 253) as HelpLabelScript;
		this.helpLabel.destroyOnReloadLevel = false;
		// The room id selects the map folder, the background, glass and result panel textures, and
		// the glass alpha. Any other id leaves mapDir empty and these textures unset.
		switch (Global.lastLevelsId)
		{
			
			case 1:
				this.mapDir = "Map/Barn/";
				this.backgroundSprite.SetTexture("barn_back", "Texture/");
				this.glassSprite.SetTexture("mirror_02", "Texture/");
				this.resultPanel.SetTexture("izbuhka5", "Texture/Game/");
				this.glassSprite.SetAlpha(1);
				
				break;
			
			
			case 2:
				this.mapDir = "Map/Bath/";
				this.backgroundSprite.SetTexture("bathroom_back", "Texture/");
				this.glassSprite.SetTexture("bathroom_glass_test_1", "Texture/");
				this.resultPanel.SetTexture("bath_izbuhka5", "Texture/Game/");
				this.glassSprite.SetAlpha(1);
				break;
			
			
			case 3:
				this.mapDir = "Map/Lab/";
				this.backgroundSprite.SetTexture("lab_back", "Texture/");
				this.glassSprite.SetTexture("lab_glass", "Texture/");
				this.resultPanel.SetTexture("lab_izbuhka5", "Texture/Game/");
				this.glassSprite.SetAlpha(0.78f);
				break;
		}
		this.resultPanel.SetRelativeWidthFromTexture();
		// The shared rope pool is prepared before the level loads. It is hidden, unparented and
		// placed at the origin.
		this.ropes = Ropes.GetInstance();
		this.ropes.InitRopes();
		this.ropes.ResetRopes();
		this.ropes.SetGameManager(this);
		this.ropes.SetVisibleRopes(false);
		this.ropes.transform.parent = null;
		this.ropes.transform.position = Vector3.zero;
		// Ropes are placed at z = 249/255, about 0.976.
		float ropesZ = GFunc.toFloat(249) / 255;
		Vector3 ropesPosition = ropes.transform.position;
		ropesPosition.z = ropesZ;
		ropes.transform.position = ropesPosition;
		// Needs helpLabel and ropes from above, since it calls ClearHelp and ResetRopes.
		this.InitGameWithCurrentLevel();
		// For the first level of the first room, everything is hidden and the intro clip is
		// created. The zoom is deferred to StopFirstLevel, so StartGame is not called here.
		this.showFirstLevelClip = (Global.lastLevelId == 1) && (Global.lastLevelsId == 1);
		if (showFirstLevelClip)
		{
			soundManager.StopMusic();
			this.SetVisibleGroup(-1, true, false, true);
			this.backgroundSprite.SetVisible(false);
			this.glassSprite.SetVisible(false);
			int i = 0;
			for(; i<this.commonObjects.count; i++)
				(this.commonObjects.GetObject(i) as SceneObjectScript).SetVisible(false);
			for (i=0; i<this.additionalObjects.count; i++)
				(this.additionalObjects.GetObject(i) as SceneObjectScript).SetVisible(false);
			this.firstLevelClip = new GameObject().AddComponent(typeof(FirstLevelClipScript)) as FirstLevelClipScript;
			this.firstLevelClip.SetPosition2D(0, 0);
			this.firstLevelClip.SetAnchorPoint(0, 0);
			this.firstLevelClip.thisTransform.position = Vector3.zero;
			this.firstLevelClip.SetSceneCamera(this.orthographicCamera);
			this.SetCameraWorldPosition(this.firstLevelClip.startPosition);
			this.orthographicCamera.orthographicSize = this.firstLevelClip.startOrthoSize;
		}
		else
		{
			this.StartGame();
			soundManager.ChangeMusicTo("game_music", 2);
		}
	}
	
	/// <summary>
	/// Sounds marked asGameSound play only in the Zoom and Play states; other sounds always play.
	/// The result is null when the sound is skipped or the manager returns no source, and the
	/// volume is set only on a returned source.
	/// </summary>
	public virtual SMAudioSource PlaySound(string soundName, bool asGameSound, float soundVolume, bool soundLoop)
	{
		SMAudioSource source = null;
		if (!asGameSound || (asGameSound && (gameState == GameState.Zoom || gameState == GameState.Play)))
		{
			source = soundManager.PlaySound(soundName, AudioSourceType.Sound, soundLoop);
			if (source != null) source.audioSource.volume = soundVolume;
		}
		return source;
	}
	
	public virtual void SetCameraWorldPosition(Vector2 worldPosition)
	{
		// Keeps the camera's z and does nothing while the camera transform is unset.
		if (cameraTransform) this.cameraTransform.position = new Vector3(worldPosition.x, worldPosition.y, cameraTransform.position.z);
	}
	
	/// <summary>
	/// Half extents of the view for an orthographic size on the current screen ratio. For example,
	/// size 6 with a ratio of 1.5 gives (9, 6).
	/// </summary>
	public virtual Vector2 GetCameraOffset(float orthoSize)
	{
		return new Vector2(orthoSize * Screen2D.GetScreenRatio(), orthoSize);
	}
	
	/// <summary>
	/// Same as GetCameraOffset but with the origin screen ratio. It is used to turn map corners,
	/// authored for the origin screen, into view centres.
	/// </summary>
	public virtual Vector2 GetOriginCameraOffset(float orthoSize)
	{
		return new Vector2(orthoSize * Screen2D.GetOriginScreenRatio(), orthoSize);
	}
	
	/// <summary>
	/// View bounds in world units: x left, y right, z top, w bottom.
	/// </summary>
	public virtual Vector4 GetCameraEdge()
	{
		return new Vector4{x = cameraTransform.position.x - orthographicCamera.orthographicSize * Screen2D.GetScreenRatio(),
		                   y = cameraTransform.position.x + orthographicCamera.orthographicSize * Screen2D.GetScreenRatio(),
		                   z = cameraTransform.position.y + orthographicCamera.orthographicSize,
		                   w = cameraTransform.position.y - orthographicCamera.orthographicSize};
	}
	
	/// <summary>
	/// Order of delivery: map objects, then additional objects, then the catch-fly clip and the
	/// help label. Each list entry is cast to SceneObjectScript.
	/// </summary>
	public virtual void ApplyEventForSceneObjects(SceneObjectEvent sceneObjectEvent)
	{
		int i = 0;
		for(; i<this.commonObjects.count; i++)
			(this.commonObjects.GetObject(i) as SceneObjectScript).ApplyObjectEvent(sceneObjectEvent);
		for (i=0; i<this.additionalObjects.count; i++)
			(this.additionalObjects.GetObject(i) as SceneObjectScript).ApplyObjectEvent(sceneObjectEvent);
		this.catchFlyClip.ApplyObjectEvent(sceneObjectEvent);
		this.helpLabel.ApplyObjectEvent(sceneObjectEvent);
	}
	
	public virtual void ChangeGameState(GameState newGameState)
	{
		// The state is stored even when no level is loaded, but the setup below runs only once a
		// level is loaded.
		this.gameState = newGameState;
		if (this.levelIsLoad)
		{
			switch (this.gameState)
			{
				
				case GameState.Zoom:
					// The zoom waits 0.7 s, then runs for 1 s. The camera jumps at once to the
					// zoomed-in size and position, which the Zoom branch of Update then eases out.
					this.zoomDelay = 0.7f;
					this.zoomTime = 1;
					this.currentZoomTime = 0;
					this.orthographicCamera.orthographicSize = Screen2D.originOrthographicSize * this.initialCameraZoom;
					this.SetCameraWorldPosition(this.initialCameraWorldPosition);
					Vector2 cameraOffset = this.GetCameraOffset(this.originOrthoSize);
					this.worldCameraMoveRect.x = Screen2D.OriginScreenToWorld(this.levelOffset.x) + cameraOffset.x;
					this.worldCameraMoveRect.y = Screen2D.OriginScreenToWorld(this.levelOffset.y) + cameraOffset.y;
					this.worldCameraMoveRect.width = Screen2D.OriginScreenToWorld(this.levelSize.x) - cameraOffset.x * 2;
					this.worldCameraMoveRect.height = Screen2D.OriginScreenToWorld(this.levelSize.y) - cameraOffset.y * 2;
					break;
				
				
				case GameState.Play:
					this.tapLine.SetDraw(true);
					// The first rope hangs twisted from a point 8 origin units above the nest. The
					// spider is placed 6 units above its start point, hung at 0.8 and scaled up
					// over 0.5 s.
					Vector2 ropeStart = (Vector2)(this.spider.nest.thisTransform.position + (Vector3)Screen2D.OriginScreenToWorld(new Vector2(0, 8)));
					RopeScript rope = ropes.GetNextRope();
					rope.LocateTwistedRope(ropeStart, 50, new Vector2(0.5f, 1));
					rope.SetPhysicalActive(true);
					this.spider.MoveLegsToBasePosition(true);
					this.spider.SetPosition2D(this.spiderStartPosition + new Vector2(0, 6));
					this.spider.SetRope(rope, null);
					this.spider.HangRope(0.8f);
					this.spider.SetPhysicalActive(true);
					this.spider.SetLegsKinematic(true);
					this.spider.SetVisible(true);
					this.spider.ScaleUp(0.5f);
					// The signs of the camera-to-spider offsets are recorded here. Update compares
					// them later to detect when the camera reaches the spider and sets getSnapX
					// and getSnapY.
					this.currentSnapX = this.cameraTransform.position.x - this.spider.thisTransform.position.x;
					this.currentSnapY = this.cameraTransform.position.y - this.spider.thisTransform.position.y;
					this.ApplyEventForSceneObjects(SceneObjectEvent.GameStart);
					// Played after the state is set to Play, because PlaySound drops game sounds
					// outside Zoom and Play.
					PlaySound("spider_op", true, 1f, false);
					break;
				
				
				case GameState.Anim:
					this.tapLine.SetDraw(false);
					// The shadow starts fully transparent. Update's Anim branch raises its alpha
					// with the camera move.
					this.shadowSprite.SetColor(new Color(1, 1, 1, 0));
					this.shadowSprite.SetVisible(true);
					// Captures the background's offset from the camera, so the background stops
					// using parallax and moves with the camera.
					this.backgroundWorldOffset2 = (Vector2)(this.cameraTransform.position - this.backgroundSprite.thisTransform.position);
					break;
				
				
				case GameState.Result:
					this.ApplyEventForSceneObjects(SceneObjectEvent.GameEnd);
					this.catchFlyClip.OnGameReset();
					this.SetVisibleGroup(this.rgId, true, false, true);
					this.spider.SetVisible(false);
					// Scores come from CalculateScore, which CatchFly runs before entering Anim.
					// The float parts are truncated to int for display.
					this.resultPanel.ShowResults(this.currentStarCount, (int)this.levelScore, (int)this.starScore, (int)this.timeScore, this.highScore);
					break;
				
				
				case GameState.WaitForRestart:
					this.backgroundWorldOffset2 = (Vector2)(this.cameraTransform.position - this.backgroundSprite.thisTransform.position);
					break;
			}
		}
	}
	
	public virtual void InitGameWithCurrentLevel()
	{
		// The second test decides the final starCount: level ids above 20 get 5 stars, others 3.
		// For example, level 21 gives 5 and level 20 gives 3.
		if (Global.bonusLevel) this.starCount = 5;
		else this.starCount = 3;
		if (Global.lastLevelId > 20) this.starCount = 5;
		else this.starCount = 3;
		this.helpLabel.ClearHelp();
		this.ChangeGameState(GameState.Init);
		// For example, room 1 level 3 loads the resource "Map/Barn/Level_3".
		this.LoadLevelByName(mapDir + "Level_" + Global.lastLevelId);
		// Objects get LevelLoaded once they exist. ResetInterface then sizes the star panels from
		// starCount, which was set above.
		this.ApplyEventForSceneObjects(SceneObjectEvent.LevelLoaded);
		this.ResetInterface();
		this.ResetGameInfo();
		this.ropes.ResetRopes();
		// Climb speed is 38 origin units converted to world units. Levels 1, 7, 8 and 9 use 1.5
		// times that, 57 units.
		this.spider.climbSpeed = Screen2D.OriginScreenToWorld(38);
		if (Global.lastLevelId == 1 || Global.lastLevelId == 7 || Global.lastLevelId == 8 || Global.lastLevelId == 9)
			this.spider.climbSpeed *= 1.5f;
	}
	
	public virtual void StartNextLevel()
	{
		// Up to 25 levels per room. Past the last one, the game returns to the main menu with load
		// state 2.
		if (Global.lastLevelId < 25)
		{
			// Current objects are destroyed before the next map loads, and a pending pause is
			// undone, so the new level starts unpaused.
			this.ClearLevelObject();
			if (this.isPause) this.ResumeGame();
			this.catchFlyClip.OnGameReset();
			this.helpLabel.OnGameResume();
			this.helpLabel.OnGameReset();
			// Advances before loading. The statistic call below then takes the zero-based index of
			// the new level: after level 3 it enables index 3, which is level 4.
			Global.lastLevelId++;
			this.InitGameWithCurrentLevel();
			this.StartGame();
			if (this.statistic)
				this.statistic.SetLevelEnable(Global.lastLevelsId-1, Global.lastLevelId - 1);
		}
		else
		{
			Global.mainMenuSceneLoadState = 2;
			this.resultPanel.FreeAudioSource();
			Application.LoadLevel(ScenesList.MainMenuScene);
		}
		this.restartCount = 0;
	}
	
	public virtual void StartGame()
	{
		this.ChangeGameState(GameState.Zoom);
	}
	
	public virtual void PauseGame()
	{
		// Scene objects, the star rain, the catch-fly clip and the ropes are all told to pause,
		// and the shadow is shown opaque behind the pause menu.
		this.isPause = true;
		this.ApplyEventForSceneObjects(SceneObjectEvent.GamePause);
		this.shadowSprite.SetVisible(true);
		this.shadowSprite.SetColor(new Color(1, 1, 1, 1));
		StarRainScript.SetRainVisible(false);
		this.catchFlyClip.SetVisible(false);
		this.ropes.OnGamePause();
	}
	
	public virtual void ResumeGame()
	{
		this.isPause = false;
		this.ApplyEventForSceneObjects(SceneObjectEvent.GameResume);
		// A pause during Anim restores the shadow at its faded alpha and shows the catch-fly clip
		// again. Otherwise the shadow is hidden and reset to opaque for the next pause.
		if (this.gameState == GameState.Anim)
		{
			this.shadowSprite.SetVisible(true);
			this.shadowSprite.SetColor(new Color(1, 1, 1, this.shadowAlpha));
			this.catchFlyClip.SetVisible(true);
		}
		else
		{
			this.shadowSprite.SetVisible(false);
			this.shadowSprite.SetColor(new Color(1, 1, 1, 1));
		}
		StarRainScript.SetRainVisible(true);
		this.ropes.OnGameResume();
	}
	
	/// <summary>
	/// Clears per-attempt progress and timers. The getSnap latches are cleared too, so snap mode 2
	/// waits again for the camera to reach the spider.
	/// </summary>
	public virtual void ResetGameInfo()
	{
		this.stars_n = 0;
		this.vstars_n = 0;
		this.timeon = 0;
		this.score = 0;
		this.currentStarCount = 0;
		this.levelPassedTime = 0;
		this.timeScore = 0;
		this.levelScore = 0;
		this.starScore = 0;
		this.highScore = false;
		this.currentLevelLabelHideTime = 0;
		this.highScore = false;
		this.getSnapX = false;
		this.getSnapY = false;
	}
	
	public virtual void ResetInterface()
	{
		this.resultPanel.SetStarCount(this.starCount);
		this.resultPanel.ResetPanel();
		this.starsPanel.SetStarCount(this.starCount);
		this.levelIdLabel.SetText(Global.lastLevelId.ToString());
		this.levelIdLabel.labelScript.SetAlpha(1);
		// Best score comes from the saved statistics, indexed zero-based: room 2 level 5 reads
		// rooms[1].levels[4].
		this.bestScoreLabel.SetText(statistic.rooms[Global.lastLevelsId - 1].levels[Global.lastLevelId - 1].score.ToString());
		this.SetVisibleGroup(this.mgId, true, false, true);
		
		this.starsPanel.SetActiveStarsCount(0);
		this.shadowSprite.SetColor(new Color(1, 1, 1, 1));
		this.shadowSprite.SetVisible(false);
		// Removes any star rain left from a caught fly.
		StarRainScript.DestroyStarRain();
		this.tapLine.SetDraw(false);
	}
	
	public virtual void ResetCurrentLevel()
	{
		this.ResetGameInfo();
		this.ResetInterface();
		this.ropes.ResetRopes();
		this.restartCount++;
		int i = 0;
		// i stays in place after a removal, so the loop expects the next entry to move into slot
		// i. Map objects are never destroyed here; they are reset by the GameReset event below.
		while (i<this.additionalObjects.count)
		{
			SceneObjectScript sceneObject = this.additionalObjects.GetObject(i) as SceneObjectScript;
			if (sceneObject.destroyOnReloadLevel)
			{
				sceneObject.DestroyAsSceneObject();
				this.additionalObjects.RemoveObject(i);
			}
			else i++;
		}
		this.ApplyEventForSceneObjects(SceneObjectEvent.GameReset);
		// A restart replays the zoom, which then starts Play again.
		this.ChangeGameState(GameState.Zoom);
	}
	
	public virtual void RemoveLink(SceneObjectScript sceneObject)
	{
		// Removes only the first matching entry from additionalObjects. commonObjects are not
		// searched.
		for (int i=0; i<this.additionalObjects.count; i++)
			if (this.additionalObjects.GetObject(i) == sceneObject)
		{
			this.additionalObjects.RemoveObject(i);
			break;
		}
	}
	
	public virtual void ClearLevelObject()
	{
		int i = 0;
		// Both lists are emptied after their objects are destroyed. The spider reference is
		// dropped, so the next map load must supply a spider.
		for(; i<this.commonObjects.count; i++)
			(this.commonObjects.GetObject(i) as SceneObjectScript).DestroyAsSceneObject();
		for (i=0; i<this.additionalObjects.count; i++)
			(this.additionalObjects.GetObject(i) as SceneObjectScript).DestroyAsSceneObject();
		this.commonObjects.Clear();
		this.additionalObjects.Clear();
		this.spider = null;
	}
	
	public virtual void SetSpider(SpiderScript spiderScript)
	{
		this.spider = spiderScript;
	}
	
	private SceneObjectScript ParseObjectNode(XmlNode node)
	{
		SceneObjectScript sceneObject = null;
		// The entity's "name" attribute selects the script type. Names not listed here give no
		// type, and the method then returns null and adds nothing.
		string objectName = node.Attributes.GetNamedItem("name").Value;
		Type objectType = null;
		float starLifeTime = 0;
		switch (objectName)
		{
			
			case "fly_web":
				objectType = typeof(FlyScript);
				break;
			
			
			case "char":
				objectType = typeof(SpiderScript);
				break;
			
			
			case "nail":
				objectType = typeof(NailScript);
				break;
			
			
			case "elcity":
				objectType = typeof(ElectricalPanelScript);
				break;
			
			
			case "bubble":
				objectType = typeof(BubbleScript);
				break;
			
			
			case "winder":
				objectType = typeof(HairdryerScript);
				break;
			
			
			case "bub_gen":
				objectType = typeof(BubbleGenScript);
				break;
			
			
			case "teleport":
				objectType = typeof(TeleportScript);
				break;
			
			
			case "star":
				// A star with a positive s_t lifetime becomes a timed star; a lifetime of 0 or
				// less makes a plain star.
				starLifeTime = parseFloat(node.Attributes.GetNamedItem("s_t").Value);
				if (starLifeTime > 0) objectType = typeof(TimeStarScript);
				else objectType = typeof(StarScript);
				break;
		}
		if (objectType != null)
		{
			Vector2 size = new Vector2();
			float zOrder = 255;
			Vector2 anchor = new Vector2(0.5f, 0.5f);
			// A missing attribute makes GetNamedItem return null, and reading .Value from it
			// throws, which stops the map load.
			float px = parseFloat(node.Attributes.GetNamedItem("px").Value);
			float py = parseFloat(node.Attributes.GetNamedItem("py").Value);
			float angle = parseFloat(node.Attributes.GetNamedItem("ang").Value);
			// Map-independent size and z order per type. A type with no case here, such as
			// BubbleGenScript, keeps a 0×0 size and z 255.
			switch (objectType)
			{
				
				case System.Type type when Equals(type, typeof(FlyScript)):
					size = new Vector2(70, 70);
					zOrder = 249;
					break;
				case System.Type type when Equals(type, typeof(SpiderScript)):
					size = new Vector2(30, 30);
					zOrder = 249;
					break;
				
				case System.Type type when Equals(type, typeof(NailScript)):
					size = new Vector2(35, 35);
					zOrder = 250;
					break;
				
				case System.Type type when Equals(type, typeof(StarScript)):
					size = new Vector2(30, 30);
					zOrder = 250;
					break;
				
				case System.Type type when Equals(type, typeof(TimeStarScript)):
					size = new Vector2(30, 30);
					zOrder = 250;
					break;
				
				case System.Type type when Equals(type, typeof(ElectricalPanelScript)):
					size = new Vector2(25, 25);
					zOrder = 250;
					break;
				
				case System.Type type when Equals(type, typeof(BubbleScript)):
					size = new Vector2(50, 50);
					zOrder = 248;
					break;
				
				case System.Type type when Equals(type, typeof(HairdryerScript)):
					size = new Vector2(60, 50);
					zOrder = 250;
					break;
				
				case System.Type type when Equals(type, typeof(TeleportScript)):
					size = new Vector2(80, 14);
					zOrder = 250;
					break;
			}
			// Every size is enlarged by 10%: a fly's 70×70 becomes 77×77.
			size *= 1.1f;
			// The map's angle is mirrored: ang 90 gives a rotation of 270.
			sceneObject = this.CreateSceneObject(objectType, px, py, size.x, size.y, anchor.x, anchor.y, 360 - angle, zOrder);
			sceneObject.isGUIObject = false;
			sceneObject.destroyOnReloadLevel = false;
			// The world position after placement is kept as initPosition.
			sceneObject.initPosition = (Vector2)sceneObject.thisTransform.position;
			// Type-specific setup reads the entity's extra attributes. The fly and spider are also
			// stored in fields for the manager to use.
			switch (objectType)
			{
				
				case System.Type type when Equals(type, typeof(FlyScript)):
					this.fly = sceneObject as FlyScript;
					break;
				
				case System.Type type when Equals(type, typeof(SpiderScript)):
					this.SetSpider(sceneObject as SpiderScript);
					break;
				
				case System.Type type when Equals(type, typeof(NailScript)):
					(sceneObject as NailScript).SetHookImage(parseInt(node.Attributes.GetNamedItem("n_im").Value));
					break;
				
				case System.Type type when Equals(type, typeof(StarScript)):
					
					break;
				
				case System.Type type when Equals(type, typeof(TimeStarScript)):
					(sceneObject as TimeStarScript).SetLifeTime(starLifeTime);
					break;
				
				case System.Type type when Equals(type, typeof(ElectricalPanelScript)):
					(sceneObject as ElectricalPanelScript).SetPanelWidth(parseFloat(node.Attributes.GetNamedItem("el_wd").Value));
					(sceneObject as ElectricalPanelScript).onTime = parseFloat(node.Attributes.GetNamedItem("el_on").Value);
					(sceneObject as ElectricalPanelScript).offTime = parseFloat(node.Attributes.GetNamedItem("el_off").Value);
					(sceneObject as ElectricalPanelScript).deactivateAfterCollision = GFunc.parseBool(node.Attributes.GetNamedItem("el_owt").Value);
					break;
				
				case System.Type type when Equals(type, typeof(BubbleScript)):
					(sceneObject as BubbleScript).force = parseFloat(node.Attributes.GetNamedItem("b_ff").Value);
					break;
				
				case System.Type type when Equals(type, typeof(HairdryerScript)):
					(sceneObject as HairdryerScript).airflowWidth = parseFloat(node.Attributes.GetNamedItem("w_w").Value);
					(sceneObject as HairdryerScript).airflowLength = parseFloat(node.Attributes.GetNamedItem("w_l").Value);
					(sceneObject as HairdryerScript).airflowPower = parseFloat(node.Attributes.GetNamedItem("w_p").Value);
					(sceneObject as HairdryerScript).isOn = GFunc.parseBool(node.Attributes.GetNamedItem("w_on").Value);
					(sceneObject as HairdryerScript).SetFlipX(GFunc.parseBool(node.Attributes.GetNamedItem("w_fl").Value));
					break;
				
				case System.Type type when Equals(type, typeof(BubbleGenScript)):
					(sceneObject as BubbleGenScript).genDelay = parseFloat(node.Attributes.GetNamedItem("bg_dl").Value);
					break;
				
				case System.Type type when Equals(type, typeof(TeleportScript)):
					(sceneObject as TeleportScript).SetIndex(parseInt(node.Attributes.GetNamedItem("t_m").Value));
					(sceneObject as TeleportScript).rotor = parseFloat(node.Attributes.GetNamedItem("t_v").Value);
					break;
			}
			// Every parsed object is added to commonObjects, so it receives events and touches.
			this.commonObjects.AddObject(sceneObject);
		}
		return sceneObject;
	}
	
	public virtual void LoadLevelByName(string mapFileName)
	{
		// If the asset is missing, nothing below runs and levelIsLoad stays false, which leaves
		// Update idle apart from base.Update.
		this.levelIsLoad = false;
		TextAsset mapAsset = Resources.Load(mapFileName) as TextAsset;
		if (mapAsset)
		{
			XmlDocument document = new XmlDocument();
			// With no resolver, external entities and DTDs in the map are not fetched.
			document.XmlResolver = null;
			document.LoadXml(mapAsset.text);
			XmlNode info = document.SelectSingleNode("level/info");
			this.levelSize.x = parseFloat(info.Attributes.GetNamedItem("l_wid").Value);
			this.levelSize.y = parseFloat(info.Attributes.GetNamedItem("l_hei").Value);
			this.levelOffset.x = parseFloat(info.Attributes.GetNamedItem("l_shx").Value);
			// Map y values are flipped against 960. For example, l_hei 1200 with l_shy 100 gives a
			// bottom offset of 960 − 1200 − 100 = −340.
			this.levelOffset.y = 960 - this.levelSize.y - parseFloat(info.Attributes.GetNamedItem("l_shy").Value);
			this.lev_width = Screen2D.OriginScreenToWorld(parseFloat(info.Attributes.GetNamedItem("l_wid").Value));
			this.lev_height = Screen2D.OriginScreenToWorld(parseFloat(info.Attributes.GetNamedItem("l_hei").Value));
			this.lev_shift.x = Screen2D.OriginScreenToWorld(parseFloat(info.Attributes.GetNamedItem("l_shx").Value));
			this.lev_shift.y = Screen2D.OriginScreenToWorld(parseFloat(info.Attributes.GetNamedItem("l_shy").Value));
			// A default rectangle only; the dl_* attributes below replace all four values.
			this.deadRect = new Rect(this.levelOffset.x - 320, this.levelOffset.y - 360, this.levelOffset.x + this.levelSize.x + 320, this.levelOffset.y + this.levelSize.y + 128);
			this.worldLevelEdge = new Vector4(Screen2D.OriginScreenToWorld(this.levelOffset.x), Screen2D.OriginScreenToWorld(this.levelOffset.x + this.levelSize.x), Screen2D.OriginScreenToWorld(this.levelOffset.y + this.levelSize.y), Screen2D.OriginScreenToWorld(this.levelOffset.y));
			this.initialCameraZoom = parseFloat(info.Attributes.GetNamedItem("l_fk").Value);
			this.initialCameraPosition.x = parseFloat(info.Attributes.GetNamedItem("l_fx").Value);
			// Flips the map's top-left start view to a bottom-left corner whose height scales with
			// the zoom. With zoom 1.5, the view height added is 1.5 times the origin screen
			// height.
			this.initialCameraPosition.y = 960 - parseFloat(info.Attributes.GetNamedItem("l_fy").Value) - Screen2D.originScreenSize.y * this.initialCameraZoom;
			this.finalCameraPosition.x = parseFloat(info.Attributes.GetNamedItem("l_sx").Value);
			this.finalCameraPosition.y = 960 - parseFloat(info.Attributes.GetNamedItem("l_sy").Value) - Screen2D.originScreenSize.y;
			// Start and zoomed-in offsets for the background parallax, measured against 480. For
			// example, zoom 1.5 gives zoomShiftY 480 × 0.5 = 240, and the result is divided by
			// 1.5.
			this.cam_spos.x = Screen2D.OriginScreenToWorld(-this.finalCameraPosition.x);
			this.cam_spos.y = Screen2D.OriginScreenToWorld(parseFloat(info.Attributes.GetNamedItem("l_sy").Value) - 480);
			Vector2 zoomStart = new Vector2();
			zoomStart.x = -parseFloat(info.Attributes.GetNamedItem("l_fx").Value);
			zoomStart.y = parseFloat(info.Attributes.GetNamedItem("l_fy").Value) - 480;
			float zoomShiftX = 0;
			float zoomShiftY = 480 * (this.initialCameraZoom - 1);
			this.cam_fpos.x = Screen2D.OriginScreenToWorld((zoomStart.x - zoomShiftX) / this.initialCameraZoom);
			this.cam_fpos.y = Screen2D.OriginScreenToWorld((zoomStart.y + zoomShiftY) / this.initialCameraZoom);
			this.cameraSnapX = parseInt(info.Attributes.GetNamedItem("l_cnx").Value);
			this.cameraSnapY = parseInt(info.Attributes.GetNamedItem("l_cny").Value);
			this.backgroundOffset.x = parseInt(info.Attributes.GetNamedItem("l_bgsx").Value);
			this.backgroundOffset.y = parseInt(info.Attributes.GetNamedItem("l_bgsy").Value);
			this.deadRect.x = parseFloat(info.Attributes.GetNamedItem("dl_l").Value);
			// The dead area runs from dl_l to dl_r across and, after the flip, has a height of
			// dl_b − dl_t. For example, dl_b 1200 and dl_t −200 give y = −240 and height 1400.
			this.deadRect.y = 960 - parseFloat(info.Attributes.GetNamedItem("dl_b").Value);
			this.deadRect.width = parseFloat(info.Attributes.GetNamedItem("dl_r").Value) - this.deadRect.x;
			this.deadRect.height = 960 - parseFloat(info.Attributes.GetNamedItem("dl_t").Value) - this.deadRect.y;
			// A bottom-left corner plus half the view gives the view centre. The initial view uses
			// the zoomed orthographic size, and the final view uses the origin size.
			this.initialCameraWorldPosition = Screen2D.OriginScreenToWorld(this.initialCameraPosition) + this.GetOriginCameraOffset(Screen2D.originOrthographicSize * this.initialCameraZoom);
			this.finalCameraWorldPosition = Screen2D.OriginScreenToWorld(this.finalCameraPosition) + this.GetOriginCameraOffset(Screen2D.originOrthographicSize);
			this.deadRect = new Rect(Screen2D.OriginScreenToWorld(this.deadRect.x), Screen2D.OriginScreenToWorld(this.deadRect.y), Screen2D.OriginScreenToWorld(this.deadRect.width), Screen2D.OriginScreenToWorld(this.deadRect.height));
			this.backgroundWorldOffset = Screen2D.OriginScreenToWorld(this.backgroundOffset);
			this.backgroundSprite.SetPosition2D(this.backgroundOffset);
			// The glass covers the level plus half an origin screen on each side. For a level
			// width of 1088, the horizontal tile count is (1088 + 960) / 512 = 4.
			this.glassSprite.SetPosition2D(this.levelOffset - Screen2D.originScreenSize * 0.5f);
			this.glassSprite.SetContentSize2D(this.levelSize + Screen2D.originScreenSize);
			this.glassSprite.SetTile((this.levelSize.x + 960) / this.glassContentSize.x, (this.levelSize.y + 960) / this.glassContentSize.y);
			XmlNodeList entities = document.SelectNodes("level/entity");
			// Capacity is reserved for one object per entity, though unknown names add none.
			this.commonObjects.SetCapacity(entities.Count);
			foreach(XmlNode entity in entities)
			{
				this.ParseObjectNode(entity);
			}
			if (this.spider)
			{
				// The nest goes 36 units above the spider's map point, one z order above the
				// spider. The spider then waits on the nest, hidden and without physics, until
				// Play starts.
				this.spiderStartPosition = this.spider.position2D;
				this.spiderStartPosition += new Vector2(0, 36);
				SpiderNestScript nest = CreateSceneObject(typeof(SpiderNestScript), this.spiderStartPosition.x, this.spiderStartPosition.y, 70, 70, 0.5f, 0.5f, 0, this.spider.zOrder + 1) as SpiderNestScript;
				nest.destroyOnReloadLevel = false;
				nest.initPosition = (Vector2)nest.thisTransform.position;
				this.additionalObjects.AddObject(nest);
				this.spider.initPosition = (Vector2)nest.thisTransform.position;
				this.spider.SetWorldPosition2D(this.spider.initPosition);
				this.spider.nest = nest;
				this.spider.SetPhysicalActive(false);
				this.spider.SetVisible(false);
			}
			this.levelIsLoad = true;
		}
	}
	
	public override void OnClick(Button2DScript button)
	{
		// Every click plays the menu sound before the action.
		this.soundManager.PlaySound("menu_item", AudioSourceType.Sound, false);
		switch (button.index)
		{
			
			case 1:
				this.PauseGame();
				this.SetVisibleGroup(this.pgId, true, false, true);
				break;
			
			
			case 2:
				// The interstitial is checked before the reset increments the count. With button
				// restarts alone, the count goes 0→1, 1→2, then 2→3 with the interstitial and
				// wraps to 0, so one restart in three shows it.
				if(this.restartCount == 2)
					BurstlySDK.ShowView(BurstlyZoneId.INTERSTITIAL);
				
				this.ResetCurrentLevel();
				
				if (this.restartCount >= 3) this.restartCount = 0;
				break;
			
			
			case 3:
				this.ResumeGame();
				this.SetVisibleGroup(this.mgId, true, false, true);
				break;
			
			
			case 4:
				// Skipping a level shows an interstitial only after level 4, then moves on as if
				// the level had been passed.
				if(Global.lastLevelId>4)
					BurstlySDK.ShowView(BurstlyZoneId.INTERSTITIAL_BUTTON_EVENT);
				
				this.StartNextLevel();
				break;
			
			
			case 5:
				// Level select shows one of two interstitial zones depending on whether the pause
				// menu is open. The result panel's audio is freed before the main menu scene
				// loads.
				if(this.isPause)
					BurstlySDK.ShowView(BurstlyZoneId.INTERSTITIAL_IN_PAUSE);
				else
					BurstlySDK.ShowView(BurstlyZoneId.INTERSTITIAL_IN_LOAD);
				Global.mainMenuSceneLoadState = 1;
				this.resultPanel.FreeAudioSource();
				Application.LoadLevel(ScenesList.MainMenuScene);
				break;
			
			
			case 6:
				// Main menu from pause, loaded with load state 0.
				BurstlySDK.ShowView(BurstlyZoneId.INTERSTITIAL_IN_PAUSE);
				Global.mainMenuSceneLoadState = 0;
				this.resultPanel.FreeAudioSource();
				Application.LoadLevel(ScenesList.MainMenuScene);
				break;
			
			
			case 7:
				if(Global.lastLevelId>4)
					BurstlySDK.ShowView(BurstlyZoneId.INTERSTITIAL_BUTTON_EVENT);
				
				this.StartNextLevel();
				break;
			
			
			case 8:
				break;
			
			
			case 9:
				break;
			
			
		}
	}
	
	public virtual TileLabelButtonScript CreateTileLabelButton(int buttonId, float px, float py, float csx, float csy, float fontSize, float ty, float z, int g, string buttonTex, string text)
	{
		// Buttons are centre-anchored and unrotated. ty sets the texture's vertical tile, and the
		// caption is placed at the button's origin with the given font size.
		TileLabelButtonScript button = this.CreateButton(typeof(TileLabelButtonScript), buttonId, px, py, csx, csy, 0.5f, 0.5f, 0, z, g, buttonTex) as TileLabelButtonScript;
		button.SetTexTileY(ty);
		button.SetCaption(0, 0, fontSize, text);
		return button;
	}
	
	public virtual SceneObjectScript CreateSceneObject(Type objectType, float px, float py, float csx, float csy, float apx, float apy, float r, float z)
	{
		GameObject objectHolder = new GameObject();
		// Each object gets its own GameObject, and the manager reference is set before sizing and
		// placing. z is cast to byte, so it should stay within 0–255.
		SceneObjectScript sceneObject = objectHolder.AddComponent(objectType) as SceneObjectScript;
		sceneObject.gameManager = this;
		sceneObject.isGUIObject = false;
		sceneObject.SetContentSize2D(csx, csy);
		sceneObject.SetPosition2D(px, py);
		sceneObject.SetAnchorPoint(apx, apy);
		sceneObject.SetRotation2D(r);
		sceneObject.SetZOrder((byte)z);
		return sceneObject;
	}
	
	public virtual SceneObjectScript AddSceneObject(Type objectType, float px, float py, float csx, float csy, float apx, float apy, float r, float z)
	{
		// Unlike CreateSceneObject, the object joins additionalObjects, so it gets events and
		// touches and is handled on restarts according to its destroyOnReloadLevel flag.
		SceneObjectScript sceneObject = this.CreateSceneObject(objectType, px, py, csx, csy, apx, apy, r, z);
		this.additionalObjects.AddObject(sceneObject);
		return sceneObject;
	}
	
	public virtual void ElectricShockSpider()
	{
		if (spider) spider.ChangeState(SpiderState.ElectricShock);
	}
	
	public virtual void CreateRopeForSpider(NailScript fromNail)
	{
		// No rope is made while the spider is shocked, from the nail it already hangs on, or when
		// the nail is within 42 origin units of the spider.
		if (spider && spider.state != SpiderState.ElectricShock)
		{
			if (spider.nail && fromNail == spider.nail) return;
			if (Vector2.Distance(spider.thisTransform.position, fromNail.thisTransform.position) <= Screen2D.OriginScreenToWorld(42)) 
				return;
			PlaySound("rope_get", true, 1f, false);
			// A pooled rope is stretched from the nail to the spider, then the spider switches to
			// climbing it.
			RopeScript rope = ropes.GetNextRope();
			rope.LocateRope(fromNail.thisTransform.position, spider.thisTransform.position);
			rope.SetPhysicalActive(true);
			spider.SetRope(rope, fromNail);
			spider.ChangeState(SpiderState.Climb);
		}
	}
	
	public virtual void CatchStar(StarScript starScript)
	{
		if (spider.state != SpiderState.ElectricShock)
		{
			// The count stops at starCount, so a star caught after the cap replays the last star
			// sound, "star_" followed by the cap. The star is disabled so it can't count twice.
			if (this.currentStarCount < this.starCount)
				this.currentStarCount++;
			this.PlaySound("star_" + this.currentStarCount, true, 1f, false);
			starScript.SetEnable(false);
			this.starsPanel.SetActiveStarsCount(this.currentStarCount);
		}
	}
	
	public virtual void CalculateScore()
	{
		if (statistic)
		{
			LevelInfo levelInfo = statistic.rooms[Global.lastLevelsId - 1].levels[Global.lastLevelId - 1];
			// Score = 1000 for the level, plus 1000 per star, plus a time part. The time factor is
			// clamped to 1–60 s and mapped linearly from 1 down to 0, and the time part is 3000 ×
			// factor rounded down to a multiple of 25.
			this.levelScore = 1000;
			this.starScore = (1000 * this.currentStarCount);
			float timeFactor = this.levelPassedTime;
			if (timeFactor > 60) timeFactor = 60;
			if (timeFactor < 1) timeFactor = 1;
			timeFactor = 1 - (timeFactor - 1) / 59;
			// Worked example at 10.5 s: factor 1 − 9.5/59 ≈ 0.839, and 3000 × 0.839 / 25 ≈ 100.7,
			// floored to 100, gives 2500. With 2 stars the total is 1000 + 2000 + 2500 = 5500.
			this.timeScore = UnityEngine.Mathf.Floor(3000 * timeFactor / 25) * 25;
			int totalScore = (int)(this.levelScore + this.starScore + this.timeScore);
			// Stars and score are saved only when the total beats the stored score.
			if (totalScore > levelInfo.score)
			{
				this.highScore = true;
				statistic.SetLevelAsPassed(Global.lastLevelsId - 1, Global.lastLevelId - 1, this.currentStarCount, this.currentStarCount, timeFactor, totalScore);
			}
			// Global.lastLevelsId is used here as the zero-based index of the next room. That room
			// opens once the total stars reach its starForOpen.
			if (Global.lastLevelsId < Global.maxRoomCount &&
			    statistic.rooms[Global.lastLevelsId].starForOpen <= statistic.GetTotalStarCount())
				statistic.EnableRoom(Global.lastLevelsId);
			// Unlocks the following level: lastLevelId is one past the zero-based index of the
			// current level.
			if (Global.lastLevelId < 25) statistic.SetLevelEnable(Global.lastLevelsId-1, Global.lastLevelId); 
		}
	}
	
	public virtual void CatchFly(FlyScript flyScript)
	{
		if (spider.state != SpiderState.ElectricShock)
		{
			// The spider sound plays before the state changes to Anim, because PlaySound drops
			// game sounds outside Zoom and Play.
			flyScript.HideFly();
			if (!this.soundManager.Playing("spider_eee"))
				this.PlaySound("spider_eee", true, 1f, false);
			// The current rope is cut and released, and the spider leaves physics and glides onto
			// the fly over 0.7 s while the camera pans there in the same time.
			if (this.spider.rope)
			{
				this.spider.rope.isCut = true;
				this.spider.rope.OnChangeLength(this.spider.rope.chainCount);
			}
			spider.OnCatchFly();
			this.spider.DestroyRope(1);
			this.spider.DetachFromChain();
			this.spider.SetPhysicalActive(false);
			this.spider.MoveToPoint((Vector2)flyScript.thisTransform.position, 0.7f);
			this.spider.OrientateFace(SpiderFaceOrientation.Down, 0.5f);
			this.spider.SetFaceAnimation(SpiderFaceAnimation.Fall, true);
			this.startCameraPosition = (Vector2)this.cameraTransform.position;
			this.finishCameraPosition = (Vector2)flyScript.thisTransform.position;
			this.moveCameraTime = 0.7f;
			this.currentMoveCameraTime = 0;
			// The score is computed before the state change, so the result panel has its values
			// when Anim later hands over to Result.
			this.CalculateScore();
			this.ChangeGameState(GameState.Anim);
			StarRainScript.CreateStarRain(guiTransform);
			this.ApplyEventForSceneObjects(SceneObjectEvent.CatchFly);
		}
	}
	
	public virtual void OnLeaveSpiderLevelArea()
	{
		// The level restarts 1 s after entering WaitForRestart. Both sounds are played before the
		// state changes so they aren't dropped.
		this.restartLevelTime = 1;
		this.currentRestartLevelTime = 0;
		this.PlaySound("fly_hehehe", true, 1f, false);
		this.PlaySound("spider_fall", true, 1f, false);
		this.spider.OnLeaveLevelArea();
		this.ChangeGameState(GameState.WaitForRestart);
	}
	
	public override void OnTouchBegan()
	{
		if (this.gameState == GameState.Play)
		{
			// Only in Play: the touch in world units is passed to every enabled object in both
			// lists, and the swipe segment restarts at this point.
			Vector2 touchPosition = Screen2D.ScreenToWorldFromCam(CrossPlatform.GetFirstTouchPosition());
			SceneObjectScript sceneObject = null;
			sceneObject = commonObjects.GetFirst() as SceneObjectScript;
			// The GetFirst/GetNext walk ends at the first entry that is null or destroyed.
			for(; sceneObject; sceneObject=commonObjects.GetNext() as SceneObjectScript)
				if (sceneObject.enable) sceneObject.OnTouchBegan(touchPosition);
			sceneObject = additionalObjects.GetFirst() as SceneObjectScript;
			for(; sceneObject; sceneObject=additionalObjects.GetNext() as SceneObjectScript)
				if (sceneObject.enable) sceneObject.OnTouchBegan(touchPosition);
			this.intersectStart = touchPosition;
			this.currentIntersectTime = 0;
		}
	}
	
	public override void OnTouchEnded()
	{
		// During the intro clip, any touch end skips it.
		if (this.showFirstLevelClip) this.StopFirstLevel();
		else if (this.gameState == GameState.Play)
		{
			Vector2 touchPosition = Screen2D.ScreenToWorldFromCam(CrossPlatform.GetFirstTouchPosition());
			SceneObjectScript sceneObject = null;
			sceneObject = commonObjects.GetFirst() as SceneObjectScript;
			for(; sceneObject; sceneObject=commonObjects.GetNext() as SceneObjectScript)
				if (sceneObject.enable) sceneObject.OnTouchEnd(touchPosition);
			sceneObject = additionalObjects.GetFirst() as SceneObjectScript;
			for(; sceneObject; sceneObject=additionalObjects.GetNext() as SceneObjectScript)
				if (sceneObject.enable) sceneObject.OnTouchEnd(touchPosition);
		}
	}
	
	public virtual void StopFirstLevel()
	{
		this.showFirstLevelClip = false;
		this.backgroundSprite.SetVisible(true);
		this.glassSprite.SetVisible(true);
		// The HUD and every object are shown again, but the spider stays hidden until Play places
		// it. StartGame then resets the camera to the initial zoom.
		this.SetVisibleGroup(this.mgId, true, false, true);
		int i = 0;
		for(; i<this.commonObjects.count; i++)
			(this.commonObjects.GetObject(i) as SceneObjectScript).SetVisible(true);
		for (i=0; i<this.additionalObjects.count; i++)
			(this.additionalObjects.GetObject(i) as SceneObjectScript).SetVisible(true);
		this.spider.SetVisible(false);
		this.firstLevelClip.Destroy();
		this.SetCameraWorldPosition(this.firstLevelClip.startPosition);
		this.orthographicCamera.orthographicSize = this.firstLevelClip.startOrthoSize;
		soundManager.ChangeMusicTo("game_music", 2f);
		this.StartGame();
	}
	
	public override void Update()
	{
		// Counts down the ad timer, which keeps running while paused.
		if (BurstlySDK.timeBeforeDisplayAD >= 0)
			BurstlySDK.timeBeforeDisplayAD -= Time.deltaTime;
		
		// On Android, the back and menu keys are checked before the pause return, so they can also
		// resume. In states ordered before Result they toggle pause, and during the intro clip
		// they skip it instead.
		if ((Application.platform == RuntimePlatform.Android) && (this.gameState < GameState.Result))
		{
			if (Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Escape))
			{
				if (this.showFirstLevelClip)
				{
					this.StopFirstLevel();
					return;
				}
				this.soundManager.PlaySound("menu_item", AudioSourceType.Sound, false);
				if (this.isPause)
				{
					this.ResumeGame();
					this.SetVisibleGroup(this.mgId, true, false, true);
				}
				else
				{
					this.PauseGame();
					this.SetVisibleGroup(this.pgId, true, false, true);
				}
			}
		}
		
		// While paused, nothing below runs, including base.Update and the orthographic size check.
		if (this.isPause) return;
		base.Update();
		
		
		
		if (!this.levelIsLoad) return;
		
		if (this.showFirstLevelClip && !this.firstLevelClip.isPlaying)
		{
			this.StopFirstLevel();
			return;
		}

		if (this.spider)
		{
			// In states ordered before Anim, the background gets parallax. cam_pos is computed as
			// a view offset, pushed so the spider stays within 7–93% of the width and 5–95% of the
			// height, then clamped to the level.
			if (this.gameState < GameState.Anim)
			{
				Vector2 backgroundSize = Screen2D.OriginScreenToWorld(new Vector2(2048, 2048));
				float zoomFactor = this.originOrthoSize / this.orthographicCamera.orthographicSize;
				float zoomProgress = 0;
				Vector2 spiderPosition = (Vector2)this.spider.thisTransform.position;
				if (this.gameState == GameState.Zoom)
				{
					// During Zoom, zoomProgress falls from 1 to 0 as the zoom runs, blending
					// cam_pos from cam_fpos to cam_spos. The (1 − zoomProgress) factor fades the
					// parallax in.
					float zoomRatio = this.currentZoomTime / this.zoomTime;
					if (this.currentZoomTime > this.zoomTime) zoomRatio = 1;
					zoomProgress = 1 - zoomRatio;
					this.cam_pos.x = this.cam_spos.x + (this.cam_fpos.x - this.cam_spos.x) * zoomProgress;
					this.cam_pos.y = this.cam_spos.y + (this.cam_fpos.y - this.cam_spos.y) * zoomProgress;
				}
				float screenWidth = Screen2D.OriginScreenToWorld(Screen2D.originScreenSize.x);
				float screenHeight = Screen2D.OriginScreenToWorld(Screen2D.originScreenSize.y);
				if (this.cameraSnapX == 1 || this.cameraSnapX == 2) this.cam_pos.x = this.cam_spos.x;
				else if (this.cameraSnapX == 3) this.cam_pos.x = -(spiderPosition.x - screenWidth / 2);
				if (this.cameraSnapY == 1 || this.cameraSnapY == 2) this.cam_pos.y = this.cam_spos.y;
				else if (this.cameraSnapY == 3) this.cam_pos.y = -(spiderPosition.y - screenHeight / 2);
				// For example, if the spider sits at 0.95 of the width with the current offset,
				// cam_pos.x is set so that it lands at 0.93.
				if (spiderPosition.x + this.cam_pos.x > screenWidth * 0.93f) this.cam_pos.x = screenWidth * 0.93f - spiderPosition.x;
				if (spiderPosition.x + this.cam_pos.x < screenWidth * 0.07f) this.cam_pos.x = screenWidth * 0.07f - spiderPosition.x;
				if (spiderPosition.y + this.cam_pos.y > screenHeight * 0.95f) this.cam_pos.y = screenHeight * 0.95f - spiderPosition.y;
				if (spiderPosition.y + this.cam_pos.y < screenHeight * 0.05f) this.cam_pos.y = screenHeight * 0.05f - spiderPosition.y;
				if (this.cam_pos.x < screenWidth - this.lev_shift.x - this.lev_width) this.cam_pos.x = screenWidth - this.lev_shift.x - this.lev_width;
				if (this.cam_pos.x > -this.lev_shift.x) this.cam_pos.x = -this.lev_shift.x;
				float maxCameraY = this.lev_height + this.lev_shift.y - Screen2D.OriginScreenToWorld(960);
				if (this.cam_pos.y > maxCameraY) this.cam_pos.y = maxCameraY;
				if (this.cam_pos.y < this.lev_shift.y - screenHeight) this.cam_pos.y = this.lev_shift.y - screenHeight;
				// The parallax shifts by 3.3% of a 2048-unit background per unit the spider is off
				// the screen centre. Outside Zoom, 78% of cam_pos's drift from cam_spos is added.
				float parallaxX = ((spiderPosition.x + this.cam_pos.x / zoomFactor) / Screen2D.ScreenToWorld(Screen.width) - 0.5f) * 0.033f * backgroundSize.x * (1 - zoomProgress);
				if (this.gameState != GameState.Zoom)
					parallaxX += (this.cam_pos.x - this.cam_spos.x) * 0.78f;
				float parallaxY = ((spiderPosition.y + this.cam_pos.y / zoomFactor) / Screen2D.ScreenToWorld(Screen.height) - 0.5f) * 0.033f * backgroundSize.y * (1 - zoomProgress);
				if (this.gameState != GameState.Zoom) parallaxY += (this.cam_pos.y - this.cam_spos.y) * 0.78f;
				// The background is positioned from the map's offset minus the parallax, with
				// fixed shifts of 130 and 150 origin units.
				float backgroundX = Screen2D.OriginScreenToWorld(this.backgroundOffset.x) - parallaxX - Screen2D.OriginScreenToWorld(130);
				Vector3 backgroundPositionX = backgroundSprite.thisTransform.position;
				backgroundPositionX.x = backgroundX;
				backgroundSprite.thisTransform.position = backgroundPositionX;
				float backgroundY = Screen2D.OriginScreenToWorld(960) - backgroundSize.y * 0.5f - Screen2D.OriginScreenToWorld(this.backgroundOffset.y) - parallaxY - Screen2D.OriginScreenToWorld(150);
				Vector3 backgroundPositionY = backgroundSprite.thisTransform.position;
				backgroundPositionY.y = backgroundY;
				backgroundSprite.thisTransform.position = backgroundPositionY;
			}
			else
			{
				// From Anim on, the background keeps the camera offset captured when the state
				// changed.
				float followX = cameraTransform.position.x - this.backgroundWorldOffset2.x;
				Vector3 followPositionX = backgroundSprite.thisTransform.position;
				followPositionX.x = followX;
				backgroundSprite.thisTransform.position = followPositionX;
				float followY = cameraTransform.position.y - this.backgroundWorldOffset2.y;
				Vector3 followPositionY = backgroundSprite.thisTransform.position;
				followPositionY.y = followY;
				backgroundSprite.thisTransform.position = followPositionY;
			}
		}
		switch (this.gameState)
		{
			
			
			case GameState.Zoom:
				// The zoom waits zoomDelay (0.7 s), then interpolates the ortho size from
				// originOrthographicSize * initialCameraZoom to originOrthoSize, and the position
				// from the initial to the final camera point, over zoomTime. On the frame the time
				// is reached, the step is forced to 1 and Play starts.
				if (this.zoomDelay > 0) this.zoomDelay -= Time.deltaTime; else
				{
					if (this.currentZoomTime < this.zoomTime)
					{
						this.currentZoomTime += Time.deltaTime;
						float zoomStep = this.currentZoomTime / this.zoomTime;
						if (this.currentZoomTime >= this.zoomTime)
						{
							zoomStep = 1;
							this.ChangeGameState(GameState.Play);
						}
						this.orthographicCamera.orthographicSize = GFunc.LerpFloat(Screen2D.originOrthographicSize * this.initialCameraZoom, this.originOrthoSize, zoomStep);
						this.SetCameraWorldPosition(Vector2.Lerp(this.initialCameraWorldPosition, this.finalCameraWorldPosition, zoomStep));
					}
				}
				break;
			
			
			case GameState.Play:
				this.levelPassedTime += Time.deltaTime;
				// The level number fades after 3 s of Play: with 0.5 s of the 1 s fade gone, the
				// alpha is 0.5.
				if (this.levelPassedTime > this.levelLabelShowTime)
				{
					if (this.currentLevelLabelHideTime < this.levelLabelHideTime)
					{
						this.currentLevelLabelHideTime += Time.deltaTime;
						float hideRatio = this.currentLevelLabelHideTime / this.levelLabelHideTime;
						if (!(hideRatio < 1)) this.levelIdLabel.labelScript.SetAlpha(0);
						else this.levelIdLabel.labelScript.SetAlpha(1 - hideRatio);
					}
				}
				// Leaving the dead rectangle ends the frame early, skipping the camera and
				// orthographic size updates.
				if (deadRect.Contains(spider.thisTransform.position) == false)
				{
					OnLeaveSpiderLevelArea();
					return;
				}
				var cameraEdge = this.GetCameraEdge();
				// The spider's height is used as padding on both axes, and the camera is pushed
				// just enough to keep the padded spider inside the view.
				float spiderSize = this.spider.worldContentSize.y;
				var spiderPoint = (Vector2)this.spider.thisTransform.position;
				float halfCameraWidth = this.orthographicCamera.orthographicSize * Screen2D.GetScreenRatio();
				if (spiderPoint.x - spiderSize < cameraEdge.x)
				{
					float moveLeftX = spiderPoint.x - spiderSize + halfCameraWidth;
					Vector3 moveLeftPosition = cameraTransform.position;
					moveLeftPosition.x = moveLeftX;
					cameraTransform.position = moveLeftPosition;
				}
				if (spiderPoint.x + spiderSize > cameraEdge.y)
				{
					float moveRightX = spiderPoint.x + spiderSize - halfCameraWidth;
					Vector3 moveRightPosition = cameraTransform.position;
					moveRightPosition.x = moveRightX;
					cameraTransform.position = moveRightPosition;
				}
				if (spiderPoint.y + spiderSize > cameraEdge.z)
				{
					float moveUpY = spiderPoint.y + spiderSize - this.orthographicCamera.orthographicSize;
					Vector3 moveUpPosition = cameraTransform.position;
					moveUpPosition.y = moveUpY;
					cameraTransform.position = moveUpPosition;
				}
				if (spiderPoint.y - spiderSize < cameraEdge.w)
				{
					float moveDownY = spiderPoint.y - spiderSize + this.orthographicCamera.orthographicSize;
					Vector3 moveDownPosition = cameraTransform.position;
					moveDownPosition.y = moveDownY;
					cameraTransform.position = moveDownPosition;
				}
				float snapDistance = 0;
				float snapLimit = 0;
				// Mode 1 eases the camera toward its final position, but by no more than the
				// spider's slack to the edge it would move toward. For example, 2 units from
				// target with 0.5 units of slack moves 0.5.
				if (this.cameraSnapX == 1)
				{
					if (cameraTransform.position.x < this.finalCameraWorldPosition.x)
					{
						snapDistance = this.finalCameraWorldPosition.x - cameraTransform.position.x;
						snapLimit = UnityEngine.Mathf.Max(0, spiderPoint.x - spiderSize - cameraEdge.x);
						float snapRightX = cameraTransform.position.x + UnityEngine.Mathf.Min(snapDistance, snapLimit);
						Vector3 snapRightPosition = cameraTransform.position;
						snapRightPosition.x = snapRightX;
						cameraTransform.position = snapRightPosition;
					}
					if (cameraTransform.position.x > this.finalCameraWorldPosition.x)
					{
						snapDistance = cameraTransform.position.x - this.finalCameraWorldPosition.x;
						snapLimit = UnityEngine.Mathf.Max(0, cameraEdge.y - (spiderPoint.x + spiderSize));
						float snapLeftX = cameraTransform.position.x - UnityEngine.Mathf.Min(snapDistance, snapLimit);
						Vector3 snapLeftPosition = cameraTransform.position;
						snapLeftPosition.x = snapLeftX;
						cameraTransform.position = snapLeftPosition;
					}
				}
				if (this.cameraSnapY == 1)
				{
					if (cameraTransform.position.y < this.finalCameraWorldPosition.y)
					{
						snapDistance = this.finalCameraWorldPosition.y - cameraTransform.position.y;
						snapLimit = UnityEngine.Mathf.Max(0, spiderPoint.y - spiderSize - cameraEdge.w);
						float snapUpY = cameraTransform.position.y + UnityEngine.Mathf.Min(snapDistance, snapLimit);
						Vector3 snapUpPosition = cameraTransform.position;
						snapUpPosition.y = snapUpY;
						cameraTransform.position = snapUpPosition;
					}
					if (cameraTransform.position.y > this.finalCameraWorldPosition.y)
					{
						snapDistance = cameraTransform.position.y - this.finalCameraWorldPosition.y;
						snapLimit = UnityEngine.Mathf.Max(0, cameraEdge.z - (spiderPoint.y + spiderSize));
						float snapDownY = cameraTransform.position.y - UnityEngine.Mathf.Min(snapDistance, snapLimit);
						Vector3 snapDownPosition = cameraTransform.position;
						snapDownPosition.y = snapDownY;
						cameraTransform.position = snapDownPosition;
					}
				}
				// Sets the latch once the camera centre has reached or crossed the spider from the
				// side recorded when Play started.
				if (!this.getSnapX)
				{
					if (this.currentSnapX < 0)
					{
						if (cameraTransform.position.x - this.spider.thisTransform.position.x >= 0)
							this.getSnapX = true;
					}
					else if (cameraTransform.position.x - this.spider.thisTransform.position.x <= 0)
						this.getSnapX = true;
				}
				if (!this.getSnapY)
				{
					if (this.currentSnapY < 0)
					{
						if (cameraTransform.position.y - this.spider.thisTransform.position.y >= 0)
							this.getSnapY = true;
					}
					else if (cameraTransform.position.y - this.spider.thisTransform.position.y <= 0)
						this.getSnapY = true;
				}
				// Mode 2 locks the camera centre to the spider on that axis once the latch is set.
				if (this.cameraSnapX == 2 && this.getSnapX)
				{
					float followSpiderX = this.spider.thisTransform.position.x;
					Vector3 followSpiderPositionX = cameraTransform.position;
					followSpiderPositionX.x = followSpiderX;
					cameraTransform.position = followSpiderPositionX;
				}
				if (this.cameraSnapY == 2 && this.getSnapY)
				{
					float followSpiderY = this.spider.thisTransform.position.y;
					Vector3 followSpiderPositionY = cameraTransform.position;
					followSpiderPositionY.y = followSpiderY;
					cameraTransform.position = followSpiderPositionY;
				}
				// Edges are read again after the moves above, and the camera is clamped to the
				// level. If the level is narrower than the view, the left and bottom clamps run
				// last and win.
				cameraEdge = this.GetCameraEdge();
				if (cameraEdge.y > this.worldLevelEdge.y)
				{
					float edgeRightX = this.worldLevelEdge.y - this.orthographicCamera.orthographicSize * Screen2D.GetScreenRatio();
					Vector3 edgeRightPosition = cameraTransform.position;
					edgeRightPosition.x = edgeRightX;
					cameraTransform.position = edgeRightPosition;
				}
				if (cameraEdge.x < this.worldLevelEdge.x)
				{
					float edgeLeftX = this.worldLevelEdge.x + this.orthographicCamera.orthographicSize * Screen2D.GetScreenRatio();
					Vector3 edgeLeftPosition = cameraTransform.position;
					edgeLeftPosition.x = edgeLeftX;
					cameraTransform.position = edgeLeftPosition;
				}
				if (cameraEdge.z > this.worldLevelEdge.z)
				{
					float edgeTopY = this.worldLevelEdge.z - this.orthographicCamera.orthographicSize;
					Vector3 edgeTopPosition = cameraTransform.position;
					edgeTopPosition.y = edgeTopY;
					cameraTransform.position = edgeTopPosition;
				}
				if (cameraEdge.w < this.worldLevelEdge.w)
				{
					float edgeBottomY = this.worldLevelEdge.w + this.orthographicCamera.orthographicSize;
					Vector3 edgeBottomPosition = cameraTransform.position;
					edgeBottomPosition.y = edgeBottomY;
					cameraTransform.position = edgeBottomPosition;
				}
				// While input is held and the spider is not shocked, intersectStart trails the
				// finger: every 0.5 s it jumps 90% toward the touch. The segment from it to the
				// touch cuts the rope, ignoring segments of 0.01 units or less.
				if (spider.state != SpiderState.ElectricShock && CrossPlatform.GetInput())
				{
					var touchScreenPosition = CrossPlatform.GetFirstTouchPosition();
					var touchWorldPosition = Screen2D.ScreenToWorldFromCam(touchScreenPosition);
					if (currentIntersectTime < intersectTime) currentIntersectTime += Time.deltaTime;
					else
					{
						currentIntersectTime = 0;
						intersectStart += (touchWorldPosition - intersectStart) * 0.9f;
					}
					if (spider.rope && Vector2.Distance(intersectStart, touchWorldPosition) > 0.01f && spider.rope.TestForCut(intersectStart, touchWorldPosition))
					{
						this.PlaySound("rope_bleak_2", true, 1f, false);
						// Range(0, 99) gives 0–98, so "spider_op" plays for 70 of the 99 values.
						if (UnityEngine.Random.Range(0, 99) < 70)
							soundManager.PlaySound("spider_op", AudioSourceType.Sound, 1f, false);
						else
							soundManager.PlaySound("spider_oi", AudioSourceType.Sound, 1f, false);
						ChainScript lastChain = spider.rope.GetLastChain();
						// Before falling, the spider's body is joined to the rope's last chain
						// with a hinge about z.
						HingeJoint hinge = lastChain.gameObject.AddComponent(typeof(HingeJoint)) as HingeJoint;
						hinge.connectedBody = spider.thisRigidbody;
						hinge.anchor = Vector3.zero;
						hinge.axis = Vector3.forward;
						spider.ChangeState(SpiderState.Fall);
						spider.DestroyRope(1);
					}
				}
				break;
			
			
			case GameState.Anim:
				// The camera pans to the fly over 0.7 s while the shadow fades in with it. At the
				// end the catch clip plays at the fly, and Result starts once it stops.
				if (this.currentMoveCameraTime < this.moveCameraTime)
				{
					this.currentMoveCameraTime += Time.deltaTime;
					float moveRatio = this.currentMoveCameraTime / this.moveCameraTime;
					if (this.currentMoveCameraTime >= this.moveCameraTime)
					{
						moveRatio = 1;
						this.catchFlyClip.PlayClip(2);
						this.catchFlyClip.SetWorldPosition2D(this.finishCameraPosition);
					}
					this.SetCameraWorldPosition(Vector2.Lerp(this.startCameraPosition, this.finishCameraPosition, moveRatio));
					this.shadowAlpha = moveRatio;
					this.shadowSprite.SetColor(new Color(1, 1, 1, moveRatio));
				}
				else if (!this.catchFlyClip.playing)
					this.ChangeGameState(GameState.Result);
				break;
			
			
			case GameState.Result:
				
				break;
			
			
			case GameState.WaitForRestart:
				// After 1 s, ResetCurrentLevel restores the level and changes the state to Zoom.
				this.currentRestartLevelTime += Time.deltaTime;
				if (this.currentRestartLevelTime >= this.restartLevelTime)
				{
					this.ResetCurrentLevel();
				}
				break;
			
		}
		// An exact comparison, so this runs on every frame the zoom changes the size, keeping
		// Screen2D and every GUI control in step with the camera.
		if (this.orthographicCamera.orthographicSize != this.lastOrthoSize)
		{
			this.lastOrthoSize = this.orthographicCamera.orthographicSize;
			Screen2D.UpdateOrthographicSize();
			foreach (Object2DScript control in this.controls)
			{
				control.OnChangeScreenSize();
			}
		}
	}
	
	public virtual  void Main()
	{
	}
	
}
