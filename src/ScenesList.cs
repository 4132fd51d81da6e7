/*
 * Names of the main menu and game scenes, held as static, non-constant strings.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class ScenesList : MonoBehaviour 
{
    public static string MainMenuScene = "MainMenu";
    public static string GameScene = "GameScene";
}
