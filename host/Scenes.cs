using System;
using UnityEngine;

/// <summary>
/// What the Unity editor's two scenes hold: the persistent singletons, a camera and the scene's
/// manager script with the values the editor gives it.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.scenes[ScenesList.MainMenuScene] = MainMenu;
		Engine.scenes[ScenesList.GameScene] = GameScene;
	}

	static void Singletons()
	{
		if (!Localization.GetInstance()) Add<Localization>(null);
		if (!FontManager.GetInstance()) Add<FontManager>(null);
		if (!SoundManagerScript.GetInstance()) Add<SoundManagerScript>(null);
		if (!GameStatistic.GetInstance()) Add<GameStatistic>(null);
		if (!Ropes.GetInstance()) Add<Ropes>(ropes => ropes.ropeTexture = Resources.Load("Texture/Game/tissue", typeof(Texture2D)) as Texture2D);
	}

	static T Add<T>(Action<T> sceneValues) where T : Component
	{
		return new GameObject { name = typeof(T).Name }.AddComponent(typeof(T), sceneValues);
	}

	static Camera MainCamera()
	{
		Camera cam = Add<Camera>(camera => camera.orthographicSize = 5);
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	public static void MainMenu()
	{
		Singletons();
		Camera cam = MainCamera();
		Add<MainMenuSceneManagerScript>(manager => manager.cam = cam.gameObject);
	}

	/// <summary>Global.lastLevelsId and lastLevelId choose the level, as the menu sets them.</summary>
	public static void GameScene()
	{
		Singletons();
		Camera cam = MainCamera();
		Add<GameManagerScript>(manager => manager.orthographicCamera = cam);
	}
}
