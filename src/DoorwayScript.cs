/*
 * A menu door widget that builds six child sprites and two labels on the plate, then lays them out
 * as fractions of its own content size. Callers fill in textures and geometry through setTexture,
 * setDoorInfo, SetPlateInfo, SetStartTexture and SetStarCountLabel. SetOpenDoor chooses between
 * the stored open and closed door geometry and hides the handle while the door is open. Every
 * frame Update sways the plate and, after PullHandle, wiggles the handle for half a second.
 */
using UnityEngine;
using SerializableAttribute = System.SerializableAttribute;

[Serializable]
public class DoorwayScript : Button2DScript {
    /// <summary>
    /// One sprite per DoorwaySprite value, indexed by casting the enum to int, so the enum values
    /// must stay below spriteCount.
    /// </summary>
    Sprite2DScript[] sprites;
    int spriteCount;
    Label2DScript plateLabel;
    Label2DScript starLabel;
    [HideInInspector] public bool open;
    [HideInInspector] public int roomId;
    /// <summary>
    /// The Coord vectors hold texture coordinates as (left, bottom, right, top); the Rect vectors
    /// hold (posX, posY, width, height) as fractions of contentSize.
    /// </summary>
    Vector4 openDoorCoord;
    Vector4 closeDoorCoord;
    Vector4 openDoorRect;
    Vector4 closeDoorRect;
    /// <summary>
    /// Seconds elapsed in the current handle wiggle, counted in Update only while pullHandle is
    /// set.
    /// </summary>
    float pullHandleTime;
    public bool pullHandle;
    
    public override void Awake (){
        base.Awake();
        spriteCount = 6;
        sprites = new Sprite2DScript[spriteCount];
        for(int i=0;i<spriteCount;++i){
            sprites[i] = AddObjectWithScript(typeof(Sprite2DScript), true) as Sprite2DScript;
            sprites[i].SetTransparent(true);
        }
        sprites [(int)DoorwaySprite.Door].SetZOrder(254);
        sprites [(int)DoorwaySprite.Plate].SetZOrder(253);
        sprites[(int)DoorwaySprite.Star].SetZOrder(252);
        sprites [(int)DoorwaySprite.HookDown].SetZOrder(254);
        sprites [(int)DoorwaySprite.HookUp].SetZOrder(252);
        sprites [(int)DoorwaySprite.Handle].SetZOrder(253);
        // Parenting the star to the plate makes it follow the plate's sway in Update;
        // SetStartTexture therefore sizes and places it against the plate's content size.
        sprites[(int)DoorwaySprite.Star].thisTransform.parent = sprites[(int)DoorwaySprite.Plate].thisTransform;
        plateLabel = sprites[(int)DoorwaySprite.Plate].AddObjectWithScript(typeof(Label2DScript), true) as Label2DScript;
        plateLabel.SetZOrder(252);
        
        starLabel = sprites[(int)DoorwaySprite.Plate].AddObjectWithScript(typeof(Label2DScript), true) as Label2DScript;
        starLabel.SetZOrder(252);
        // Anchored at (1,0), so the text grows leftward and upward from the point set in
        // SetStarCountLabel.
        starLabel.SetAnchorPoint(1,0);
        starLabel.labelScript.SetFont(FontName.FigureNormal);
        
        SetTransparent(true);
    }

    public override void SetVisible (bool value){
        base.SetVisible (value);
        // The handle is set only after the base call, so an open door keeps its handle hidden even
        // when the whole doorway is shown.
        if(value){
            sprites[(int)DoorwaySprite.Handle].SetVisible(!open);
        }
    }

    public virtual void setTexture (DoorwaySprite sprite, float lpx, float lpy, float csx, float csy, float apx, float apy, string texName){
        sprites[(int)sprite].SetTexture(textureFactory.FindOrCreateTexture(texName, "Texture/MainMenu/"));
        // Position and size are fractions of the doorway; for example lpx 0.5 on a 200-wide
        // doorway puts the sprite at x = 100.
        sprites[(int)sprite].SetLocalPosition2D(lpx*contentSize.x,lpy*contentSize.y);
        sprites[(int)sprite].SetContentSize2D(csx*contentSize.x,csy*contentSize.y);
        sprites[(int)sprite].SetAnchorPoint(apx,apy);
        // The door sprite's geometry is replaced by the stored open or closed rectangle straight
        // away.
        if(sprite == DoorwaySprite.Door){
            UpdateDoor();
        }
    }
    
    public virtual void SetPlateInfo (string text, float fontSize, float r){
        // Placed below the plate's origin by 72% of the plate's height.
        plateLabel.SetLocalPosition2D(0,-sprites[(int)DoorwaySprite.Plate].contentSize.y*0.72f);
        plateLabel.labelScript.SetFontSizeFactor(fontSize);
        plateLabel.SetRotation2D(r);
        plateLabel.SetLocalizationText(text);
    }
    
    public virtual void SetStartTexture (float lpx, float lpy, float csx, float csy, string texName){
        Vector2 colpCS = sprites[(int)DoorwaySprite.Plate].contentSize;
        
        sprites[(int)DoorwaySprite.Star].SetTexture(textureFactory.FindOrCreateTexture(texName, "Texture/MainMenu/"));
        sprites[(int)DoorwaySprite.Star].SetContentSize2D(colpCS.x*csx,colpCS.y*csy);
        sprites[(int)DoorwaySprite.Star].SetLocalPosition2D(colpCS.x*lpx,colpCS.y*lpy);
    }
    
    public virtual void SetStarCountLabel (string text, float fontSize){
        starLabel.SetLocalPosition2D(sprites[(int)DoorwaySprite.Plate].contentSize.x*0.35f,-sprites[(int)DoorwaySprite.Plate].contentSize.y*0.95f);
        starLabel.labelScript.SetFontSizeFactor(fontSize);
        starLabel.SetText(text);	
    }

    public virtual void SetOpenDoor (bool value){
        open = value;
        UpdateDoor();
    }

    public virtual void PullHandle (){
        // An open door has no visible handle, so the request is ignored; a repeat call while
        // closed restarts the timer from zero.
        if(!open){
            pullHandle = true;
            pullHandleTime = 0;
        }
    }
    public virtual void UpdateDoor (){
        if(open){
            sprites[(int)DoorwaySprite.Door].SetLocalPosition2D(openDoorRect.x*contentSize.x,openDoorRect.y*contentSize.y);
            sprites[(int)DoorwaySprite.Door].SetContentSize2D(openDoorRect.z*contentSize.x,openDoorRect.w*contentSize.y);
            sprites[(int)DoorwaySprite.Door].SetTexCoord(openDoorCoord.x,openDoorCoord.y,openDoorCoord.z,openDoorCoord.w);
        } else {
            sprites[(int)DoorwaySprite.Door].SetLocalPosition2D(closeDoorRect.x*contentSize.x,closeDoorRect.y*contentSize.y);
            sprites[(int)DoorwaySprite.Door].SetContentSize2D(closeDoorRect.z*contentSize.x,closeDoorRect.w*contentSize.y);
            sprites[(int)DoorwaySprite.Door].SetTexCoord(closeDoorCoord.x,closeDoorCoord.y,closeDoorCoord.z,closeDoorCoord.w);
        }
        sprites[(int)DoorwaySprite.Handle].SetVisible(!open);
    }

    public virtual void setDoorInfo (
        float opx, float opy, float ocsx, float ocsy,
        float otl, float otb, float otr, float ott,
        float cpx, float cpy, float ccsx, float ccsy,
        float ctl, float ctb, float ctr, float ctt
        ){
        
        openDoorCoord = new Vector4(otl, otb, otr, ott);
        openDoorRect = new Vector4(opx, opy, ocsx, ocsy);
        closeDoorCoord = new Vector4(ctl, ctb, ctr, ctt);
        closeDoorRect = new Vector4(cpx, cpy, ccsx, ccsy);
        // Applies the new geometry at once, using whichever state open currently holds.
        UpdateDoor();
    }

    public override void Update (){
        base.Update();
        // Neither the handle wiggle nor the plate sway advances while the doorway is disabled or
        // hidden.
        if(!enable || !visible) return;
        if(pullHandle	){
            pullHandleTime += Time.deltaTime;
            // Oscillates with amplitude 45: at 0.12 s, sin(1.56) is about 1, giving about 45.
            sprites[(int)DoorwaySprite.Handle].SetRotation2D(Mathf.Sin(pullHandleTime*13)*45);
            // At 0.5 s the angle is near sin(6.5) times 45, about 9.7, so it is snapped to 0
            // rather than left part-way.
            if(pullHandleTime >= 0.5f){
                pullHandle = false;
                sprites[(int)DoorwaySprite.Handle].SetRotation2D(0);
            }
        }
        // A small continuous sway of at most 2 in either direction, driven by global time so it
        // needs no state.
        sprites[(int)DoorwaySprite.Plate].SetRotation2D(Mathf.Cos(Time.time*5)*2);
    }

    public override void Main() {}
}
