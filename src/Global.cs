/*
 * Static settings and state shared across scenes: level and map, room limit, audio switches and
 * language. InitCommonCode sets the 320 by 480 origin screen size once per run. SaveGameSetting
 * and LoadGameSetting persist only the music and sound flags, as two booleans in a binary file
 * under GetDocumentsPath().
 */
using System;
using System.IO;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public partial class Global : MonoBehaviour {
    
    public static int mainMenuSceneLoadState = 0;
    public static string mapName = "";
    public static int lastLevelId = 1;
    public static int lastLevelsId = 1;
    public static bool bonusLevel;
    public static int maxRoomCount = 3;
    public static bool musicGain = true;
    public static bool sfxGain = true;
    public static LocalizationLang currentLang = LocalizationLang.EN;
    public static bool useUnityFont = false;
    public static bool showedLogo = false;
    public static string settingFile = "setting.bin";
    private static string documentsPath;
    private static bool getLocation;
    private static bool initCommonCode;
    
    public static void InitCommonCode(){
        if( initCommonCode == false ){
            initCommonCode = true;
            Screen2D.SetOriginScreenSize( 320, 480 );
        }
	}
	
	/// <summary>
	/// FileMode.Create replaces any existing file. The write order, musicGain then sfxGain, must
	/// match the read order in LoadGameSetting.
	/// </summary>
	public static void SaveGameSetting(){
        FileStream fileStream = new FileStream( GetDocumentsPath() + settingFile, FileMode.Create );
        BinaryWriter writer = new BinaryWriter( fileStream );
        writer.Write( musicGain );
        writer.Write( sfxGain );
        writer.Close();
        fileStream.Close();
    }
    
    public static void LoadGameSetting(){
        // With no file the flags keep their current values. A file too short for two booleans
        // makes ReadBoolean throw, and the finally block still closes both streams.
        if( File.Exists( GetDocumentsPath() + settingFile ) ){
            FileStream fileStream = new FileStream( GetDocumentsPath() + settingFile, FileMode.Open );
            BinaryReader reader = new BinaryReader( fileStream );
            try{
                musicGain = reader.ReadBoolean();
                sfxGain = reader.ReadBoolean();
            }finally{
                reader.Close();
                fileStream.Close();
            }
        }
    }
}
