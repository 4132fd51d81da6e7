/*
 * A level button that shows a numbered caption, an optional lock icon and a row of up to five star
 * sprites. SetStarCount rebuilds the star sprites, UpdateObjects lays them out as fractions of the
 * button's content size, and UpdateStarsTex gives earned stars the active texture and a 20% larger
 * size. Layout is redone on every content-size change. Textures can arrive in any order, because
 * star textures are applied only once both are present.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelItemScript : GameButtonScript {
    [HideInInspector]public int id;
    /// <summary>
    /// Only the first currentStarsCount entries are live; the rest are null or unused.
    /// </summary>
    private Sprite2DScript[] stars;
    private Sprite2DScript @lock;
    private Label2DScript caption;
    
    private int maxStarsCount;
    private int currentStarsCount;
    private int activeStarsCount;

    private Texture2D activeStarTex;
    private Texture2D inactiveStarTex;

    /// <summary>
    /// Remembered so SetVisible can restore the lock's own visibility after the base call.
    /// </summary>
    bool showLock = false;

    public override void Awake() {
        base.Awake();
        
        maxStarsCount = 5;
        stars = new Sprite2DScript[maxStarsCount];

        SetAnchorPoint(0.5f,0.5f);

        @lock = AddObjectWithScript(typeof(Sprite2DScript), true) as Sprite2DScript;
        @lock.SetZOrder(254);
        @lock.SetTransparent(true);

        caption = AddObjectWithScript(typeof(Label2DScript), true) as Label2DScript;
        caption.SetZOrder(253);
        caption.labelScript.SetFontSizeFactor(30);
    }

    void ClearStars() {
        // Destroys only the live sprites, leaving the array ready for SetStarCount to refill.
        for(int i=0; i<currentStarsCount; ++i){
            stars[i].Destroy();
            stars[i] = null;

        }
        currentStarsCount = 0;
    }

    //=====================================
    public override void OnTouchBegan  (){
        base.OnTouchBegan ();
    }

    //=====================================
    void UpdateObjects() {
        float starOffsetFromBorderX = contentSize.x* 0.1f;
        float starWidth = contentSize.x* 0.173f;
        float starHeight = contentSize.y*0.156f;
        float starHeightPosition = contentSize.y* 0.825f;
        // Splits the width between the borders into equal slots. With width 100 and 3 stars:
        // offset 10, slot (100 - 20) / 3 ≈ 26.7, centres at 23.3, 50 and 76.7. With zero stars the
        // float division is not finite, but the loop below never runs.
        float starsAreaWidth = (contentSize.x - starOffsetFromBorderX*2)/currentStarsCount;
        float starPosX = starOffsetFromBorderX + starsAreaWidth*0.5f;

        // Moves the origin from the anchor point to the bottom-left corner: with anchor 0.5 and
        // width 100 it is -50.
        Vector2 startPivotPoint = new Vector2(contentSize.x*-anchorPoint.x, contentSize.y*-anchorPoint.y);
        for(int i=0; i<currentStarsCount; ++i){

            stars[i].SetContentSize2D(starWidth, starHeight);
            stars[i].SetLocalPosition2D(startPivotPoint.x + starPosX + starsAreaWidth*i, startPivotPoint.y + starHeightPosition );
        }

        // Uses Unity's object truth test, so a destroyed or never-created lock skips the lock and
        // caption layout.
        if ( @lock ) {
            @lock.SetLocalPosition2D( startPivotPoint.x + contentSize.x*0.9f, startPivotPoint.y + contentSize.y*0.1f);
            @lock.SetContentSize2D(contentSize.x*0.408f, contentSize.y* 0.477f);
            caption.SetLocalPosition2D( startPivotPoint.x + contentSize.x*0.5f, startPivotPoint.y + contentSize.y*0.4f);
        }
        // Earned stars take their larger size again.
        UpdateStarsTex();
    }

    //=====================================
    void UpdateStarsTex() {
        // Both textures are required; until then the stars keep whatever texture they had.
        if(activeStarTex && inactiveStarTex){
            for(int i=0; i<currentStarsCount; ++i){
                float starWidth = contentSize.x* 0.173f;
                float starHeight = contentSize.y*0.156f;
                // Stars with index below activeStarsCount are earned: with 2 earned of 3, stars 0
                // and 1 get the active texture at 1.2 times the size.
                if(activeStarsCount > i) { 
                    starWidth *=1.2f;
                    starHeight *=1.2f;
                    stars[i].SetTexture(activeStarTex);
                } else stars[i].SetTexture(inactiveStarTex);

                stars[i].SetContentSize2D(starWidth, starHeight);
            }


        }
    }

    //=====================================
    public virtual void ShowLock  (bool value){
        showLock = value;
        @lock.SetVisible(value);
    }

    //=====================================
    public virtual void SetActiveStarsCount (int value){
        // Clamps to 0 through maxStarsCount; values above currentStarsCount cause no error, since
        // UpdateStarsTex only visits live stars.
        if(value < 0) value = 0;
        if(value > maxStarsCount) value = maxStarsCount;

        activeStarsCount = value;
        UpdateStarsTex();
    }
    
    //=====================================
    public virtual void SetStarItemTex (string activeName, string inactiveName, string resourcePath){
        if ( !string.IsNullOrEmpty(activeName) && !string.IsNullOrEmpty(inactiveName)) {

            activeStarTex = textureFactory.FindOrCreateTexture(activeName, resourcePath);
            inactiveStarTex = textureFactory.FindOrCreateTexture(inactiveName, resourcePath);
            UpdateStarsTex();
        }
    }

    //=====================================
    public virtual void SetCaptionText (string value){
        caption.SetText(value);
    }

    //=====================================
    public virtual void SetFont (FontName fontName){
        caption.labelScript.SetFont(fontName);
    }

    //=====================================
    public virtual void SetLockTex (string lockName, string resourcePath){
        if(!string.IsNullOrEmpty(lockName))
            @lock.SetTexture(textureFactory.FindOrCreateTexture(lockName,resourcePath));
        
    }

    //=====================================
    public virtual void SetStarCount (int value){
        // Counts of 0 or below, or above 5, are ignored and the existing stars are kept.
        if ( value > 0 && value <= maxStarsCount ) { 
            ClearStars();

            this.currentStarsCount = value;

            for ( int i = 0 ; i < value ; ++i ) {
                stars [i] = AddObjectWithScript(typeof(Sprite2DScript), true) as Sprite2DScript;
                stars[i].SetZOrder(254);
                stars[i].SetTransparent(true);
            }

            UpdateStarsTex();
            // UpdateObjects resets every star to the base size and then calls UpdateStarsTex
            // itself, which puts the enlargement of earned stars back.
            UpdateObjects();
        }
    }

    //=====================================
    public override void SetVisible (bool value){
        base.SetVisible (value);
        if(value) @lock.SetVisible(showLock);
    }

    //=====================================
    public override void SetContentSize2D (float contentWidth, float contentHeight){
        base.SetContentSize2D(contentWidth,contentHeight);
        UpdateObjects();
    }

    //=====================================
    public override void Main() {
    }
}
