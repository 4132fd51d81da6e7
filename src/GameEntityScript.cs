/*
 * Base for game objects: Awake marks the entity enabled and caches its transform and the sound
 * manager, and destroying it, directly or through Unity, runs OnDestruction, which clears enable.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class GameEntityScript : MonoBehaviour {
    public bool enable = false;
    [HideInInspector]
    public Transform thisTransform;
    [HideInInspector]
    public SoundManagerScript soundManager;
    
    public virtual void Awake(){
        enable = true;
        thisTransform = gameObject.transform;
        soundManager = SoundManagerScript.GetInstance();
    }
    
    public virtual void OnDestruction(){
        enable = false;
    }
    
    public virtual void OnDestroy(){
        OnDestruction();
    }
    
    public virtual void Destroy(){
        OnDestruction();
        // Destroying the GameObject later triggers OnDestroy, so OnDestruction runs a second time,
        // and overrides must tolerate that.
        Destroy(gameObject);
    }
}
