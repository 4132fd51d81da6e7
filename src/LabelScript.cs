/// <summary>
/// Draws a text label by one of two paths chosen by useUnityFont. The first is a bitmap
/// LocalizableFont whose glyph quads live in the MeshFilter on this object; the second is a system
/// UnityEngine.Font drawn by a TextMesh on a child object created in Awake. SetFont picks the path
/// and re-applies the stored text. The setters store a value, push it to the TextMesh when a system
/// font is active, then call UpdateText. UpdateAlignment ends by calling UpdateAnchor, so anchoring
/// always follows realignment.
/// </summary>
[System.Serializable]
public class LabelScript : GameEntityScript
{
    [UnityEngine.HideInInspector()]
    public static UnityEngine.Color defaultTextColor = UnityEngine.Color.white;

    [UnityEngine.HideInInspector()]
    public string text;

    [UnityEngine.HideInInspector()]
    public LocalizableFont font;

    [UnityEngine.HideInInspector()]
    public UnityEngine.Font unityFont;

    /// <summary>
    /// True while the TextMesh path is active; decides which renderer SetTextColor, SetAlpha and
    /// the layout methods work on.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public bool useUnityFont;

    /// <summary>
    /// Fraction of the label's width and height placed at the local origin: (0,0) puts the
    /// bottom-left corner there and (0.5,0.5) the center.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public UnityEngine.Vector2 anchor;

    [UnityEngine.HideInInspector()]
    public UnityEngine.TextAlignment alignment;

    [UnityEngine.HideInInspector()]
    public float lineSpacing;

    [UnityEngine.HideInInspector()]
    public float tabSpacing;

    /// <summary>
    /// Size scale; for a system font it becomes TextMesh.characterSize divided by 200, so the
    /// default 70 gives 0.35.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public float fontSizeFactor;

    [UnityEngine.HideInInspector()]
    public UnityEngine.Color textColor;

    [UnityEngine.HideInInspector()]
    public UnityEngine.MeshFilter thisMeshFilter;

    [UnityEngine.HideInInspector()]
    public UnityEngine.TextMesh thisTextMesh;

    [UnityEngine.HideInInspector()]
    public UnityEngine.MeshRenderer thisMeshRenderer;

    /// <summary>
    /// Renderer on the child object that draws the TextMesh; thisMeshRenderer draws the bitmap
    /// glyph mesh instead.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public UnityEngine.MeshRenderer meshRendererForTextMesh;

    [UnityEngine.HideInInspector()]
    public Localization localization;

    [UnityEngine.HideInInspector()]
    public FontManager fontManager;
    public virtual void Awake()
    {
        base.Awake();
        this.fontSizeFactor = 70;
        this.lineSpacing = 1;
        this.tabSpacing = 1;
        this.textColor = LabelScript.defaultTextColor;
        // Each path gets its own renderer: this one carries the bitmap glyph mesh and the child
        // built below carries the TextMesh, so switching fonts only changes which renderer is
        // enabled.
        this.thisMeshFilter = this.gameObject.AddComponent(typeof(UnityEngine.MeshFilter)) as UnityEngine.MeshFilter;
        this.thisMeshRenderer = this.gameObject.AddComponent(typeof(UnityEngine.MeshRenderer)) as UnityEngine.MeshRenderer;
        this.thisMeshRenderer.castShadows = false;
        this.thisMeshRenderer.receiveShadows = false;
        UnityEngine.GameObject newGameObject = new UnityEngine.GameObject();
        // Parented at the local origin so the TextMesh moves with the label.
        newGameObject.transform.parent = this.thisTransform;
        newGameObject.transform.localPosition = UnityEngine.Vector3.zero;
        this.thisTextMesh = newGameObject.AddComponent(typeof(UnityEngine.TextMesh)) as UnityEngine.TextMesh;
        this.meshRendererForTextMesh = newGameObject.AddComponent(typeof(UnityEngine.MeshRenderer)) as UnityEngine.MeshRenderer;
        this.meshRendererForTextMesh.castShadows = false;
        this.meshRendererForTextMesh.receiveShadows = false;
        // Cached once; if either singleton has not woken yet, the reference stays null, and
        // SetFont(FontName) and SetLocalizationText then do nothing.
        this.localization = Localization.GetInstance();
        this.fontManager = FontManager.GetInstance();
    }

    public virtual void SetFont(FontName fontName)
    {
        // The font may be of either kind; the object overload decides the path from its runtime
        // type.
        if (this.fontManager)
        {
            this.SetFont(this.fontManager.GetFont(fontName));
        }
    }

    public virtual void ClearLabel()
    {
        // Empties and hides both paths, clearing the glyph mesh and detaching both materials, so
        // whichever path is chosen next starts from nothing.
        this.thisTextMesh.text = string.Empty;
        this.thisTextMesh.font = null;
        this.thisMeshFilter.mesh.Clear();
        this.thisMeshRenderer.material = null;
        this.meshRendererForTextMesh.material = null;
        this.thisMeshRenderer.enabled = false;
        this.meshRendererForTextMesh.enabled = false;
    }

    /// <summary>
    /// Accepts a LocalizableFont or a UnityEngine.Font matched by exact type; null, subclasses and
    /// any other type are ignored.
    /// </summary>
    public virtual void SetFont(object newFont)
    {
        if (newFont != null)
        {
            if (newFont.GetType() == typeof(LocalizableFont))
            {
                LocalizableFont tmpFont = (newFont as LocalizableFont);
                // Skips the reload when the same bitmap font is already active; otherwise clears
                // both paths, attaches the font's material and rebuilds the stored text.
                if ((tmpFont != null) && (this.useUnityFont || tmpFont != this.font))
                {
                    this.useUnityFont = false;
                    this.ClearLabel();
                    this.font = tmpFont;
                    this.thisMeshRenderer.material = tmpFont.mat;
                    this.thisMeshRenderer.enabled = true;
                    this.SetText(this.text);
                }
            }
            else
            {
                if (newFont.GetType() == typeof(UnityEngine.Font))
                {
                    UnityEngine.Font tmpUnityFont = (newFont as UnityEngine.Font);
                    // The same guard for the system path; this branch also resets the text color
                    // to defaultTextColor.
                    if (tmpUnityFont && (!this.useUnityFont || tmpUnityFont != this.unityFont))
                    {
                        this.useUnityFont = true;
                        this.ClearLabel();
                        this.unityFont = tmpUnityFont;
                        this.thisTextMesh.font = tmpUnityFont;
                        this.meshRendererForTextMesh.material = tmpUnityFont.material;
                        this.meshRendererForTextMesh.enabled = true;
                        this.SetTextColor(LabelScript.defaultTextColor);
                        this.SetText(this.text);
                    }
                }
            }
        }
    }

    public virtual void SetTextColor(UnityEngine.Color value)
    {
        this.textColor = value;
        // Only the active path's material is tinted, while textColor is stored either way.
        if (this.useUnityFont)
        {
            this.meshRendererForTextMesh.material.color = value;
        }
        else
        {
            this.thisMeshRenderer.material.color = value;
        }
    }

    public virtual void SetAlpha(float value)
    {
        if (this.thisMeshRenderer)
        {
            UnityEngine.MeshRenderer tmpMeshRenderer = null;
            if (this.useUnityFont)
            {
                tmpMeshRenderer = this.meshRendererForTextMesh;
            }
            else
            {
                tmpMeshRenderer = this.thisMeshRenderer;
            }
            // Reads the current _Color of the active renderer's material and writes it back with
            // only the alpha replaced, so the RGB tint is kept.
            UnityEngine.Color tmpColor = tmpMeshRenderer.material.GetColor("_Color");
            tmpColor.a = value;
            tmpMeshRenderer.material.SetColor("_Color", tmpColor);
        }
    }

    /// <summary>
    /// Returns the bounding box of the glyph vertices as (left, bottom, width, height), or all
    /// zeros for a system font; e.g. vertices spanning x -10..30 and y 0..12 give (-10, 0, 40, 12).
    /// </summary>
    public virtual UnityEngine.Vector4 GetLeftBottomAndWidthHeight()
    {
        UnityEngine.Vector4 tmpVector = UnityEngine.Vector4.zero;
        if ((!this.useUnityFont) && this.thisMeshRenderer)
        {
            // The first vertex seeds all four extremes, so the mesh must hold at least one vertex;
            // both callers check for that first.
            UnityEngine.Vector3[] positions = this.thisMeshFilter.mesh.vertices;
            float l = positions[0].x;
            float r = positions[0].x;
            float t = positions[0].y;
            float b = positions[0].y;
            for (int i = 1; i < positions.Length; i++)
            {
                if (positions[i].x < l)
                {
                    l = positions[i].x;
                }
                if (positions[i].x > r)
                {
                    r = positions[i].x;
                }
                if (positions[i].y > t)
                {
                    t = positions[i].y;
                }
                if (positions[i].y < b)
                {
                    b = positions[i].y;
                }
            }
            tmpVector = new UnityEngine.Vector4(l, b, r - l, t - b);
        }
        return tmpVector;
    }

    public virtual void UpdateAlignment()
    {
        if (this.useUnityFont)
        {
            this.thisTextMesh.alignment = this.alignment;
        }
        else
        {
            // On the bitmap path, vertices come in groups of four per glyph. A line break is
            // detected when a glyph's fourth vertex does not lie to the right of the running
            // maximum x.
            UnityEngine.Vector3[] positions = this.thisMeshFilter.mesh.vertices;
            if (positions.Length > 0)
            {
                UnityEngine.Vector4 totalLBWH = this.GetLeftBottomAndWidthHeight();
                int cursor = 0;
                int lineStart = 0;
                float increasingX = positions[cursor].x;
                // The loop reads positions[cursor + 3], so the vertex count must be a multiple of
                // four.
                while (cursor < positions.Length)
                {
                    if (positions[cursor + 3].x > increasingX)
                    {
                        increasingX = positions[cursor + 3].x;
                    }
                    else
                    {
                        if (cursor > 0)
                        {
                            // Line width runs from the line's first vertex to the last vertex of
                            // the previous glyph. offsetX first moves the line's left edge onto
                            // the label's left edge.
                            float tmpLineWidth = positions[cursor - 1].x - positions[lineStart].x;
                            float offsetX = totalLBWH.x - positions[lineStart].x;
                            switch (this.alignment)
                            {
                                case UnityEngine.TextAlignment.Left: {
                                    break;
                                }
                                case UnityEngine.TextAlignment.Center: {
                                    // Center adds half the spare width; with label width 100 and
                                    // line width 60, the line moves 20 further right, while Right
                                    // adds all 40.
                                    offsetX += (totalLBWH.z - tmpLineWidth) * 0.5f;
                                    break;
                                }
                                case UnityEngine.TextAlignment.Right: {
                                    offsetX += totalLBWH.z - tmpLineWidth;
                                    break;
                                }
                            }
                            for (int i = lineStart; i < cursor; i++)
                            {
                                positions[i].x += offsetX;
                            }
                            // The glyph at cursor starts the next line, and the running maximum
                            // restarts from its first vertex.
                            lineStart = cursor;
                        }
                        increasingX = positions[cursor].x;
                    }
                    cursor += 4;
                }
                // The last line never meets a break inside the loop, so it is shifted here by the
                // same rule.
                if (cursor != lineStart)
                {
                    float tmpLineWidth = positions[cursor - 1].x - positions[lineStart].x;
                    float offsetX = totalLBWH.x - positions[lineStart].x;
                    switch (this.alignment)
                    {
                        case UnityEngine.TextAlignment.Left: {
                            break;
                        }
                        case UnityEngine.TextAlignment.Center: {
                            offsetX += (totalLBWH.z - tmpLineWidth) * 0.5f;
                            break;
                        }
                        case UnityEngine.TextAlignment.Right: {
                            offsetX += totalLBWH.z - tmpLineWidth;
                            break;
                        }
                    }
                    for (int i = lineStart; i < cursor; i++)
                    {
                        positions[i].x += offsetX;
                    }
                }
                // Assigning the array back is what updates the mesh. UpdateAnchor then offsets the
                // realigned quads against their new bounds.
                this.thisMeshFilter.mesh.vertices = positions;
                this.UpdateAnchor();
            }
        }
    }

    public virtual void UpdateAnchor()
    {
        if (this.useUnityFont)
        {
            // On the system path, each anchor component is compared with 0.5: below means left or
            // lower, exactly 0.5 means center or middle, and above means right or upper; e.g. (0,
            // 1) selects UpperLeft.
            if ((this.anchor.x < 0.5f) && (this.anchor.y > 0.5f))
            {
                this.thisTextMesh.anchor = UnityEngine.TextAnchor.UpperLeft;
            }
            if ((this.anchor.x == 0.5f) && (this.anchor.y > 0.5f))
            {
                this.thisTextMesh.anchor = UnityEngine.TextAnchor.UpperCenter;
            }
            if ((this.anchor.x > 0.5f) && (this.anchor.y > 0.5f))
            {
                this.thisTextMesh.anchor = UnityEngine.TextAnchor.UpperRight;
            }
            if ((this.anchor.x < 0.5f) && (this.anchor.y == 0.5f))
            {
                this.thisTextMesh.anchor = UnityEngine.TextAnchor.MiddleLeft;
            }
            if ((this.anchor.x == 0.5f) && (this.anchor.y == 0.5f))
            {
                this.thisTextMesh.anchor = UnityEngine.TextAnchor.MiddleCenter;
            }
            if ((this.anchor.x > 0.5f) && (this.anchor.y == 0.5f))
            {
                this.thisTextMesh.anchor = UnityEngine.TextAnchor.MiddleRight;
            }
            if ((this.anchor.x < 0.5f) && (this.anchor.y < 0.5f))
            {
                this.thisTextMesh.anchor = UnityEngine.TextAnchor.LowerLeft;
            }
            if ((this.anchor.x == 0.5f) && (this.anchor.y < 0.5f))
            {
                this.thisTextMesh.anchor = UnityEngine.TextAnchor.LowerCenter;
            }
            if ((this.anchor.x > 0.5f) && (this.anchor.y < 0.5f))
            {
                this.thisTextMesh.anchor = UnityEngine.TextAnchor.LowerRight;
            }
        }
        else
        {
            UnityEngine.Vector3[] positions = this.thisMeshFilter.mesh.vertices;
            if (positions.Length > 0)
            {
                UnityEngine.Vector4 totalLBWH = this.GetLeftBottomAndWidthHeight();
                // Moves the box so the anchor point lands on the origin; e.g. box (10, 0, 100, 20)
                // with anchor (0.5, 0.5) gives offset (-60, -10), so the text spans x -50..50 and
                // y -10..10.
                UnityEngine.Vector2 offsetLBWH = new UnityEngine.Vector2(-totalLBWH.x - (totalLBWH.z * this.anchor.x), -totalLBWH.y - (totalLBWH.w * this.anchor.y));
                for (int i = 0; i < positions.Length; i++)
                {
                    positions[i] += ((UnityEngine.Vector3)offsetLBWH);
                }
                this.thisMeshFilter.mesh.vertices = positions;
            }
            // Bounds are recalculated even for an empty mesh, so they match the moved vertices.
            this.thisMeshFilter.mesh.RecalculateBounds();
        }
    }

    public virtual void SetAnchor(UnityEngine.Vector2 value)
    {
        this.anchor = value;
        this.UpdateAnchor();
    }

    public virtual void SetAlignment(UnityEngine.TextAlignment value)
    {
        this.alignment = value;
        this.UpdateAlignment();
    }

    public virtual void SetLocalizationText(string value)
    {
        if (this.localization)
        {
            // Treats the value as a lookup key and shows the localized string; nothing changes if
            // no Localization instance was found in Awake.
            this.SetText(this.localization.GetText(value));
        }
    }

    public virtual void SetLineSpacing(float value)
    {
        this.lineSpacing = value;
        // The TextMesh takes the spacing directly; for a bitmap font the value is only stored
        // before UpdateText runs.
        if (this.useUnityFont)
        {
            this.thisTextMesh.lineSpacing = value;
        }
        this.UpdateText();
    }

    public virtual void SetTabSpacing(float value)
    {
        this.tabSpacing = value;
        this.UpdateText();
    }

    public virtual void SetFontSizeFactor(float value)
    {
        this.fontSizeFactor = value;
        if (this.useUnityFont)
        {
            this.thisTextMesh.characterSize = value / 200;
        }
        this.UpdateText();
    }

    /// <summary>
    /// Stores the text; a system font shows it through the TextMesh, a bitmap font through the
    /// glyph mesh that UpdateText builds.
    /// </summary>
    public virtual void SetText(string value)
    {
        this.text = value;
        if (this.useUnityFont)
        {
            this.thisTextMesh.text = value;
        }
        this.UpdateText();
    }

    /// <summary>
    /// Empty in this class. SetText and the spacing and size setters all end by calling it, so an
    /// override runs after each such change.
    /// </summary>
    public virtual void UpdateText()
    {
    }
}
