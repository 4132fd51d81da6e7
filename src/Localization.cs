/*
 * Keeps one persistent localization object that loads the string table for the device language.
 * Awake destroys any later duplicate and maps the code from InternalPlugin.GetLanguage to a
 * LocalizationLang. It then parses the Resources text asset Languages/<code> as XML of s elements
 * with k and v attributes into a key-to-text table, which GetText reads.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class Localization : MonoBehaviour {
    public LocalizationLang currentLanguage;
    private Hashtable textTable;
    private string localizationDir;
    private static Localization instance;
    
    public static Localization GetInstance(){
        return instance;
    }
    
    public virtual void Awake(){
        // Any later copy is destroyed so instance keeps pointing at the first one, which
        // DontDestroyOnLoad keeps across scenes.
        if( instance != null && instance != this ){
            Destroy( gameObject );
	    }else{
	        instance = this;
            textTable = new Hashtable();
            // localizationDir uses the raw plugin string, not the mapped enum, so an unsupported
            // code still gives a directory name.
            localizationDir = InternalPlugin.GetLanguage() + "/";
            SetCurrentLanguage();
            LoadLocalization();
            DontDestroyOnLoad( gameObject );
        }
    }

    public virtual string GetDir(){
        return localizationDir;
    }
    
    /// <summary>
    /// Returns null for None, leaving the load path as just Languages/.
    /// </summary>
    public virtual string GetFileName(){
        string r = null;
        switch( currentLanguage ){
            case LocalizationLang.EN:
                r = "en";
            break;
            
            case LocalizationLang.RU:
                r = "ru";
            break;
            
            case LocalizationLang.DE:
                r = "de";
            break;
            
            case LocalizationLang.FR:
                r = "fr";
            break;
            
            case LocalizationLang.ES:
                r = "es";
            break;
            
            case LocalizationLang.IT:
                r = "it";
            break;
            
            case LocalizationLang.KO:
                r = "ko";
            break;
            
            case LocalizationLang.JA:
                r = "ja";
            break;
            
            case LocalizationLang.ZH:
                r = "zh";
            break;
        }
        return r;
    }
    
    public virtual LocalizationLang GetCurrentLanguage(){
        return GetLocalizationLang( InternalPlugin.GetLanguage() );
    }
    
    /// <summary>
    /// Matching is exact and case-sensitive; any other string, including null, gives None.
    /// </summary>
    public virtual LocalizationLang GetLocalizationLang( string langString ){
        LocalizationLang r = LocalizationLang.None;
        switch( langString ){
            case "en":
                r = LocalizationLang.EN;
            break;
            
            case "ru":
                r = LocalizationLang.RU;
            break;
            
            case "de":
                r = LocalizationLang.DE;
            break;
            
            case "fr":
                r = LocalizationLang.FR;
            break;
            
            case "es":
                r = LocalizationLang.ES;
            break;
            
            case "it":
                r = LocalizationLang.IT;
            break;
            
            case "ko":
                r = LocalizationLang.KO;
            break;
            
            case "ja":
                r = LocalizationLang.JA;
            break;
            
            case "zh":
                r = LocalizationLang.ZH;
            break;
        }
        return r;
    }
    
    public virtual void SetCurrentLanguage(){
        currentLanguage = GetCurrentLanguage();
    }
    
    public virtual void LoadLocalization(){
        var textFile =  "Languages/" + GetFileName();
        TextAsset localization = Resources.Load(textFile, typeof(TextAsset)) as TextAsset;
        if( localization == null ) {
			Debug.Log( textFile + " file not found." );
			return;
		}
		// The table is cleared only after the asset is found, so a missing file keeps the earlier
		// entries.
		textTable.Clear();
		XmlDocument xmlDocument = new XmlDocument();
		// With no resolver, external DTDs or entities are not fetched.
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml( localization.text );
		XmlNodeList nodeList = xmlDocument.SelectNodes("strings/s");
		foreach( XmlNode node in nodeList ){
		    var k = node.Attributes.GetNamedItem("k").Value;
		    var v = node.Attributes.GetNamedItem("v").Value;
            // Hashtable.Add throws on a repeated key, which stops the load with the entries read
            // so far; a node lacking k or v throws as well.
            textTable.Add( k, v );
		}
    }
    
    public virtual string GetText( string key ){
        // Unknown keys give an empty string rather than null.
        return textTable.ContainsKey( key ) ? textTable[key] as string : string.Empty;
    }
}
