/// <summary>
/// Loads a bitmap font from an XML glyph table and its texture under Resources, then answers glyph
/// lookups by character. The constructor creates a material with the Text shader and loads at once;
/// with no shader, mat stays null and nothing loads. Each glyph stores its character, its texture
/// rectangle as (left, bottom, right, top) in UV space, and its width-to-height ratio. Lookups fall
/// back to the replacement sets when a character is missing, and loaded guards each read of the
/// glyph table.
/// </summary>
[System.Serializable]
public class LocalizableFont
{
    public UnityEngine.Material mat;

    /// <summary>
    /// Pixel height of the first glyph in the table, truncated to an integer.
    /// </summary>
    public int size;

    private FontCharacter[] chars;

    private ReplacementCharacterSet[] replacementCharacters;

    /// <summary>
    /// Set only after every glyph has been parsed; it stays false when the glyph count check fails.
    /// </summary>
    private bool loaded;

    public LocalizableFont(string fileName, string resourcePath)
    {
        UnityEngine.Shader shader = UnityEngine.Shader.Find("Text");
        if (shader)
        {
            this.mat = new UnityEngine.Material(shader);
            this.LoadFontFromXML(fileName, resourcePath);
        }
        else
        {
            UnityEngine.Debug.Log("Error: Text shader not found");
        }
    }

    public virtual void ClearInfo()
    {
        // Entries are nulled only when loaded, because the arrays may not exist before a
        // successful load.
        if (this.loaded)
        {
            for (int i = 0; i < this.chars.Length; i++)
            {
                this.chars[i] = null;
            }
            for (int i = 0; i < this.replacementCharacters.Length; i++)
            {
                this.replacementCharacters[i] = null;
            }
        }
        this.replacementCharacters = null;
        this.chars = null;
        this.loaded = false;
    }

    public virtual FontCharacter GetFontCharacter(char uniChar)
    {
        // Searches the glyph table in order and returns the first glyph with that character, or
        // null when the font is not loaded or has no such glyph.
        FontCharacter result = null;
        if (this.loaded)
        {
            FontCharacter[] charArray = this.chars;
            for (int i = 0; i < charArray.Length; i++)
            {
                FontCharacter tmpChar = charArray[i];
                if (tmpChar.unichar == uniChar)
                {
                    result = tmpChar;
                    break;
                }
            }
        }
        return result;
    }

    public virtual FontCharacter GetFontCharacter(char uniChar, LocalizationLang forLang)
    {
        // Tries the character itself first. If it is missing, each replacement set maps it in
        // table order, and the first mapped character the font contains wins.
        FontCharacter result = this.GetFontCharacter(uniChar);
        if ((result == null) && this.loaded)
        {
            ReplacementCharacterSet[] replacementCharacterSets = this.replacementCharacters;
            for (int i = 0; i < replacementCharacterSets.Length; i++)
            {
                ReplacementCharacterSet tmpRSet = replacementCharacterSets[i];
                char tmpChar = uniChar;
                tmpChar = tmpRSet.GetReplaceableChar(uniChar);
                // A set returns the input unchanged when it has no mapping, so only a real
                // substitution leads to a second lookup.
                if (tmpChar != uniChar)
                {
                    result = this.GetFontCharacter(tmpChar);
                    if (result != null)
                    {
                        break;
                    }
                }
            }
        }
        return result;
    }

    public virtual void LoadFontFromXML(string fileName, string resourcePath)
    {
        if (this.mat)
        {
            // Reloading first clears the previous glyph data.
            if (this.loaded)
            {
                this.ClearInfo();
            }
            UnityEngine.TextAsset tmpTxt = UnityEngine.Resources.Load(resourcePath + fileName) as UnityEngine.TextAsset;
            if (tmpTxt)
            {
                System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
                // With no resolver, external DTDs and entities referenced by the XML are not
                // fetched.
                xml.XmlResolver = null;
                xml.LoadXml(tmpTxt.text);
                // The root ftable holds img, the texture name loaded from the same resource path,
                // and char, the glyphs in the same order as the sym records.
                System.Xml.XmlNode root = xml.SelectSingleNode("ftable");
                string imgName = root.Attributes.GetNamedItem("img").Value;
                string symbols = root.Attributes.GetNamedItem("char").Value;
                UnityEngine.Texture2D tmpTexture = UnityEngine.Resources.Load(resourcePath + imgName) as UnityEngine.Texture2D;
                if (tmpTexture)
                {
                    this.mat.mainTexture = tmpTexture;
                    UnityEngine.Vector2 texSize = new UnityEngine.Vector2(tmpTexture.width, tmpTexture.height);
                    System.Xml.XmlNodeList replacementResult = xml.SelectNodes("ftable/rchar");
                    // One set is made per rchar record, each built from its from and to strings
                    // and stored with LocalizationLang.None.
                    this.replacementCharacters = (new ReplacementCharacterSet[replacementResult.Count]);
                    if (replacementResult.Count > 0)
                    {
                        for (int i = 0; i < replacementResult.Count; i++)
                        {
                            this.replacementCharacters[i] = new ReplacementCharacterSet();
                        }
                        int index = 0;
                        foreach (object replaceNode in replacementResult)
                        {
                            System.Xml.XmlNode tmpNode = replaceNode as System.Xml.XmlNode;
                            string tmpLang = tmpNode.Attributes.GetNamedItem("lang").Value;
                            string tmpFrom = tmpNode.Attributes.GetNamedItem("from").Value;
                            string tmpTo = tmpNode.Attributes.GetNamedItem("to").Value;
                            this.replacementCharacters[index].SetReplacementInfo(LocalizationLang.None, tmpFrom, tmpTo);
                            index++;
                        }
                    }
                    System.Xml.XmlNodeList result = xml.SelectNodes("ftable/sym");
                    // Each character in char needs exactly one sym record; on a mismatch the load
                    // stops with loaded still false.
                    if (symbols.Length != result.Count)
                    {
                        UnityEngine.Debug.Log("Error: number of characters do not match the number of records about them");
                    }
                    else
                    {
                        this.chars = (new FontCharacter[result.Count]);
                        for (int i = 0; i < this.chars.Length; i++)
                        {
                            this.chars[i] = new FontCharacter();
                        }
                        int index = 0;
                        foreach (object node in result)
                        {
                            this.chars[index].unichar = symbols[index];
                            System.Xml.XmlNode tmpNode = node as System.Xml.XmlNode;
                            if (index == 0)
                            {
                                this.size = ((int)UnityScript.Lang.UnityBuiltins.parseFloat(tmpNode.Attributes.GetNamedItem("dy").Value));
                            }
                            // px and dx are pixel offsets from the left and py is from the top, so
                            // y is flipped into UV space; e.g. a 256x256 texture with px 32, py 0,
                            // dx 16, dy 32 gives l 0.125, r 0.1875, t 1, b 0.875.
                            float l = UnityScript.Lang.UnityBuiltins.parseFloat(tmpNode.Attributes.GetNamedItem("px").Value) / texSize.x;
                            float r = l + (UnityScript.Lang.UnityBuiltins.parseFloat(tmpNode.Attributes.GetNamedItem("dx").Value) / texSize.x);
                            float t = (texSize.y - UnityScript.Lang.UnityBuiltins.parseFloat(tmpNode.Attributes.GetNamedItem("py").Value)) / texSize.y;
                            float b = t - (UnityScript.Lang.UnityBuiltins.parseFloat(tmpNode.Attributes.GetNamedItem("dy").Value) / texSize.y);
                            this.chars[index].lbrt = new UnityEngine.Vector4(l, b, r, t);
                            // Width over height in pixels, 16/32 = 0.5 for the glyph above.
                            this.chars[index].ratio = UnityScript.Lang.UnityBuiltins.parseFloat(tmpNode.Attributes.GetNamedItem("dx").Value) / UnityScript.Lang.UnityBuiltins.parseFloat(tmpNode.Attributes.GetNamedItem("dy").Value);
                            index++;
                        }
                        this.loaded = true;
                    }
                }
            }
        }
    }
}
