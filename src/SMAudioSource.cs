/*
 * Wraps an AudioSource added to the given GameObject, together with its type and busy flag.
 * ResetSource returns it to an idle state: no clip, no looping, type None and busy cleared.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class SMAudioSource {
    public AudioSource audioSource;
    public AudioSourceType sourceType;
    public bool busy;
    
    public SMAudioSource( GameObject sourceOwner ){
        audioSource = sourceOwner.AddComponent(typeof(AudioSource)) as AudioSource;
    }
    
    public virtual void ResetSource(){
        sourceType = AudioSourceType.None;
        audioSource.clip = null;
        audioSource.loop = false;
        busy = false;
    }
}
