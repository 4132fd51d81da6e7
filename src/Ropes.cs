/*
 * Persistent pool of two RopeScript objects, created as children of this object on the first
 * Awake; later copies destroy themselves. GetNextRope hands the ropes out in turn, and the other
 * methods apply pause, resume, game manager, visibility or joint removal to both. ResetRopes
 * returns every rope to an idle, hidden, non-physical state and restarts the cycle at index 0.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class Ropes : MonoBehaviour {
    private RopeScript[] ropes;
    private int currentRopeId;
    public Texture2D ropeTexture;
    private static Ropes instance;
    
    public static Ropes GetInstance(){
        return instance;
    }
    
    public virtual void Awake(){
        if( instance != null && instance != this ){
            Destroy( gameObject );
	    }else{
	        instance = this;
	        InitRopes();
            DontDestroyOnLoad( gameObject );
        }
    }
    
    public virtual void InitRopes(){
        if( ropes == null ){
            // Common setup, including the 320 by 480 origin screen size, runs before any rope is
            // configured.
            Global.InitCommonCode();
            ropes = new RopeScript[2];
            for( int i = 0; i < ropes.Length; i++ ){
                var newObject = new GameObject();
                newObject.transform.parent = gameObject.transform;
                ropes[i] = (RopeScript) newObject.AddComponent(typeof(RopeScript));
                ropes[i].isGUIObject = false;
                // ropeTexture is read here, so it must be assigned before Awake.
                ropes[i].SetRopeTexture(ropeTexture);
                ropes[i].SetContentSize2D( 0,0 );
                ropes[i].SetPosition2D( 10, 10 );
                ropes[i].SetAnchorPoint( 0.5f, 0.5f );
                ropes[i].SetRotation2D( 0 );
            }
        }
    }
    
    public virtual void OnGamePause(){
        for( int i = 0; i < ropes.Length; i++ ){ 
			// GetComponentsInChildren includes the rope's own object, so physical objects on the
			// rope itself are paused too.
			Component[] result = ropes[i].GetComponentsInChildren(typeof(PhysicalObject2DScript));
            foreach( Component physicalObject in result ) ( physicalObject as PhysicalObject2DScript).OnGamePause();
		}
    }
    
    public virtual void OnGameResume(){
        for( int i = 0; i < ropes.Length; i++ ){ 
			Component[] result = ropes[i].GetComponentsInChildren(typeof(PhysicalObject2DScript));
            foreach( Component physicalObject in result ) ( physicalObject as PhysicalObject2DScript).OnGameResume();
		}
    }
    
    public virtual void SetGameManager( GameManagerScript value ){
        // A null or destroyed manager is ignored, leaving the previous one in place.
        if( value ){
            for( int i =0; i < ropes.Length; i++ ) ropes[i].gameManager = value;
        }
    }
    
    public virtual void SetVisibleRopes( bool value ){
        for( int i =0; i < ropes.Length; i++ ) ropes[i].SetVisible( value );
    }
    
    public virtual void RemoveAdvanceHingeJoints(){
        for( int i =0; i < ropes.Length; i++ ) ropes[i].RemoveAdvanceHingeJoint();
    }
    
    public virtual void ResetRopes(){
        currentRopeId = 0;
		for( int i = 0; i < ropes.Length; i++ ){
			Component[] result = ropes[i].GetComponentsInChildren(typeof(PhysicalObject2DScript));
            // Objects are resumed first so none stays paused after a reset.
            foreach( Component physicalObject in result ) ( physicalObject as PhysicalObject2DScript).OnGameResume();
            ropes[i].RemoveAdvanceHingeJoint();
			ropes[i].SetPhysicalActive(false);
			ropes[i].SetVisible(false);
			ropes[i].inUse = false;
		}
    }
    
    public virtual RopeScript GetNextRope(){
        // inUse is not consulted; with two ropes, successive calls return indices 0, 1, 0, 1 and
        // so on.
        RopeScript rope = ropes[currentRopeId];
        currentRopeId = currentRopeId + 1;
		if( currentRopeId >= ropes.Length ) currentRopeId = 0;
		return rope;
    }
}
