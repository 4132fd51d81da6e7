/*
 * A level-select panel holding 25 level buttons in a 5 by 5 grid and a back button. Awake creates
 * the buttons, giving the first 20 three stars and the last 5 five stars. The setter methods pass
 * textures and fonts on to every button. ApplyRoomInfo copies lock state and earned stars from a
 * RoomInfo. SetItemTex also places the grid and numbers the captions.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelPanelScript : Sprite2DScript {
    [HideInInspector] public LevelItemScript[] items;
    [HideInInspector] public int itemCount;
    [HideInInspector] public LabelButtonScript backButton;
    Vector2 buttonTexSize;

    public override void Awake() {
        base.Awake();

        itemCount = 25;
        items = new LevelItemScript[itemCount];

        for ( int i = 0 ; i < itemCount ; ++i ) {
            items[i] = AddObjectWithScript(typeof(LevelItemScript), true) as LevelItemScript;
            items[i].SetNormalizeContentSize2D(0.163f,0.109f);

            if ( i < 20 ) items[i].SetStarCount(3);
            else items[i].SetStarCount(5);
        }

        backButton = AddObjectWithScript(typeof(LabelButtonScript), true) as LabelButtonScript;
        backButton.SetAnchorPoint(0.6f,0.5f);
        backButton.SetNormalizePosition2D(0.2f,0.06f);
        backButton.SetNormalizeContentSize2D(0.328f,0.094f);
        backButton.caption.SetAnchorPoint(0.5f,0.5f);
    }

    //=============================================
    public virtual void ApplyRoomInfo (RoomInfo roomInfo){
        // Assumes roomInfo.levels has at least itemCount entries; a level whose state is 0 shows
        // the lock.
        for ( int i = 0 ; i < itemCount ; ++i ) {
            items [i].ShowLock(roomInfo.levels[i].state == 0);
            items [i].SetActiveStarsCount(roomInfo.levels[i].star);
        }
    }

    //=============================================
    public virtual void SetItemTex (string texName, string resourcePath){
        
        for ( int i = 0 ; i < itemCount ; ++i ) {
            items[i].SetTexture(texName, resourcePath);
            items[i].SetRelativeWidthFromTexture();
        }

        int cur = 0;
        // The hard-coded 5 by 5 loops cover exactly the 25 items. The first row sits at y 0.9 and
        // the last at 1 - (0.1 + 0.64) = 0.26; columns run from 0.1 to 0.9, numbered 1 to 25 row
        // by row from the top.
        for ( int y = 0 ; y < 5 ; ++y ) {
            for ( int x = 0 ; x < 5 ; ++x ) {
                items[cur].SetNormalizePosition2D(0.1f + x*0.2f, 1.0f-(0.1f + y*0.16f));
                items[cur].SetCaptionText((cur+1).ToString());
                cur++;
            }
        }
    }

    //=============================================
    public virtual void SetLockTex (string texName, string resourcePath){
        for ( int i = 0 ; i < itemCount ; ++i ) {
            items [i].SetLockTex(texName, resourcePath);
        }
    }

    //=============================================
    public virtual void SetCaptionFont (FontName fontName){
        for ( int i = 0 ; i < itemCount ; ++i ) {
            items [i].SetFont(fontName);
        }
    }

    //=============================================
    public virtual void SetStarItemTex (string activeName, string inactiveName, string resourcePath){
        for ( int i = 0 ; i < itemCount ; ++i ) {
            items [i].SetStarItemTex(activeName, inactiveName, resourcePath);
        }
    }

    //=============================================
    public virtual void SetBackButtonTex (string texName, string resourcePath){

        backButton.SetTexture(texName, resourcePath);
        
    }

    //=============================================
    public virtual void SetSizeForBackButtonTex (float x, float y){
        // Stores each tile's size as a fraction of the texture; SetBackButtonTile reads only y, so
        // this must be called first.
        buttonTexSize = new Vector2(x,y);
    }

    //=============================================
    public virtual void SetBackButtonTile (int tileId){
        // Selects a horizontal strip counted down from the top, using (left, bottom, right, top).
        // With tile height 0.25, tile 2 spans 0.5 to 0.75, and tile 1 spans 0.75 to 1.
        backButton.SetTexCoord(0f,1.0f-tileId*buttonTexSize.y,1.0f, 1.0f-(tileId-1)*buttonTexSize.y);
        backButton.SetRelativeWidthFromTexture();
    }

    //=============================================
    public virtual void SetBackgroundTex (string texName, string resourcePath){
        SetTexture(texName, resourcePath);
    }

    //=============================================
    public override void Main() {
    }
}
