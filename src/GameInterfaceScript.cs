/*
 * Base for screen interfaces built from 2D controls. The Create methods build each control on a
 * new GameObject, configure it, parent it under controlsTransform when one is set, and add it to
 * the controls list. The visibility, hit-test and reparenting methods then walk that list. Update
 * turns the first touch on a device, or any key in the macOS editor, into OnTouchBegan and
 * OnTouchEnded calls for subclasses. Awake must run before any control is created because it
 * allocates the list, and localization is only set once Start has run.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[System.Serializable]
public class GameInterfaceScript : InputHandlerScript {
    [HideInInspector]
    public int phase;
    [HideInInspector]
    public UnityScript.Lang.Array controls;
    [HideInInspector]
    public bool pressed = false;
    public Transform controlsTransform;
    [HideInInspector]
    public string resourcePath = null;
    [HideInInspector]
    public Localization localization;
    
    public virtual void SetVisibleIfNotInZeroGroup( Object2DScript controlScript, bool value ){
        if( controlScript.group != 0 ) controlScript.SetVisible( value );
    }
    
    /// <summary>
    /// Without inverse, members of controlGroup get value and, if inverseOther is set, the others
    /// get !value. With inverse the roles swap. Group 0 controls change only when they are the
    /// targeted group and inverse is false; e.g. group 2 with value true and inverseOther true
    /// shows group 2 and hides every other group except 0.
    /// </summary>
    public virtual void SetVisibleGroup( int controlGroup, bool value, bool inverse, bool inverseOther ){
        for( int i =0; i < controls.length; i++ ){
            Object2DScript controlScript = controls[i] as Object2DScript;
            if( inverse ){
                if( controlScript.group != controlGroup ) SetVisibleIfNotInZeroGroup( controlScript, value );
                else if( inverseOther == true ) SetVisibleIfNotInZeroGroup( controlScript, !value );
            }else{
                if( controlScript.group == controlGroup ) controlScript.SetVisible( value );
                else if( inverseOther == true ) SetVisibleIfNotInZeroGroup( controlScript, !value );
            }
        }
    }
    
    public virtual bool PointInControl( Vector2 point ){
        // The screen point is converted to world space once so it can be compared with each
        // visible control's world rectangle; hidden controls never count.
        Vector2 vec = Screen2D.ScreenToWorldFromCam( point );
        for( int i =0; i < controls.length; i++ ){
            Object2DScript controlScript = controls[i] as Object2DScript;
            if( controlScript.visible && controlScript.GetWorldRect().Contains( vec ) ) return true;
        }
        return false;
    }
    
    public virtual void Awake(){
        controls = new UnityScript.Lang.Array();
    }
    
    public virtual void Start(){
        localization = Localization.GetInstance();
    }
    
    public virtual void OnTouchBegan(){ }
    
    public virtual void OnTouchEnded(){ }
    
    public virtual void Update(){
        // Only the first touch is read; Began and Ended on it set pressed and call the hooks.
        if( CrossPlatform.RunOnDevice() && Input.touchCount > 0 ){
            if( Input.touches[0].phase == TouchPhase.Began ){
               pressed = true;
               OnTouchBegan();
            }

            if( Input.touches[0].phase == TouchPhase.Ended ){
                pressed = false;
                OnTouchEnded();
            }
        }
        
        // In the macOS editor a held key stands in for a touch, and pressed makes the hooks fire
        // once per press and once per release rather than every frame.
        if( Application.platform == RuntimePlatform.OSXEditor ){
            if( Input.anyKey ){
                if( !pressed ){
                    pressed = true;
                    OnTouchBegan();
                }
            }else{
                if( pressed ){
                    pressed = false;
                    OnTouchEnded();
                }
            }
        }
    }
    
    public virtual void SetControlsTransform( Transform t ){
        controlsTransform = t;
        for( int i =0; i < controls.length; i++ ){
            Object2DScript controlScript = controls[i] as Object2DScript;
            // Controls that already have a parent are left where they are.
            if( controlScript.thisTransform.parent == null ) controlScript.thisTransform.parent = controlsTransform; 
        }
    }
    
    public virtual void RemoveFromControls( Object2DScript @object ){
        for( int i =0; i < controls.length; i++ ){
            if( controls[i] == @object ){
                (controls[i] as Object2DScript).thisTransform.parent = null;
                controls.RemoveAt(i);
                break;
            }
        }
    }
    
    public virtual Object2DScript CreateGUIObject( Type objectType, float px, float py, float csx, float csy, float apx, float apy, float r, float z, int g){
        GameObject gameObject = new GameObject();
        Object2DScript script = gameObject.AddComponent(objectType) as Object2DScript;
        if( controlsTransform ) script.thisTransform.parent = controlsTransform;
        script.SetNormalizeContentSize2D( csx, csy );
        script.SetNormalizePosition2D( px, py );
        script.SetAnchorPoint( apx, apy );
        script.SetRotation2D( r );
        // z is truncated to a byte in a checked context, so a value outside 0 to 255 after
        // truncation throws OverflowException.
        script.SetZOrder( checked( (byte)z ) );
        script.SetGroup( g );
        controls.Add( script );
        return script;
    }
    
    public virtual Sprite2DScript CreateSprite( float px, float py, float csx, float csy, float tx, float ty, float apx, float apy, float r, float z, int g, bool relative, string texName ){
        Sprite2DScript sprite = CreateGUIObject( typeof(Sprite2DScript), px, py, csx, csy, apx, apy, r, z, g ) as Sprite2DScript;
        sprite.SetTile(tx, ty);
        sprite.SetTexture( texName, resourcePath );
        // Called after SetTexture, so the texture is already assigned when the width is derived
        // from it.
        if( relative ) sprite.SetRelativeWidthFromTexture();
        return sprite;
    }
    
    public virtual Button2DScript CreateButton( Type objectType, int buttonId, float px, float py, float csx, float csy, float apx, float apy, float r, float z, int g, string buttonTex ){
        Button2DScript script = CreateGUIObject( objectType, px, py, csx, csy, apx, apy, r, z, g ) as Button2DScript;
        script.SetTexture( buttonTex, resourcePath );
        script.index = buttonId;
        // The interface itself becomes the button's input handler, next to the id stored in index.
        script.inputHandler = this;
        return script;
    }
    
    public virtual GameButtonScript CreateSimpleButton( int buttonId, float px, float py, float csx, float csy, float apx, float apy, float z, int g, string buttonTex ){
        return CreateButton( typeof(GameButtonScript), buttonId, px, py, csx, csy, apx, apy, 0, z, g, buttonTex ) as GameButtonScript;
    }
    
    public virtual LabelButtonScript CreateLabelButton( int buttonId, float px, float py, float csx, float csy, float cox, float coy, float fontSize, float z, int g, string buttonTex, string text ){
        LabelButtonScript script = null;
        // Label buttons are always centred on their position (anchor 0.5, 0.5) and unrotated.
        script = CreateButton( typeof(LabelButtonScript), buttonId, px, py, csx, csy, 0.5f, 0.5f, 0, z, g, buttonTex ) as LabelButtonScript;
        script.SetCaption( cox, coy, fontSize, text );
        return script;
    }
}
