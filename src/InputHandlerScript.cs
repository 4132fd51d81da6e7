/*
 * Base receiver for button clicks; OnClick does nothing unless a subclass overrides it.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class InputHandlerScript : MonoBehaviour {
    
    public virtual void OnClick( Button2DScript button ){
        
    }
}
