/// <summary>
/// Holds a one-to-one character substitution table built from two equal-length strings, where the
/// i-th character of from maps to the i-th character of to.
/// </summary>
[System.Serializable]
public class ReplacementCharacterSet
{
    public LocalizationLang lang;

    public int charCount;

    public char[] from;

    public char[] to;
    public virtual void SetReplacementInfo(LocalizationLang replaceLang, string fromChar, string toChar)
    {
        // Unequal lengths log an error and leave the previous table in place.
        if (fromChar.Length != toChar.Length)
        {
            UnityEngine.Debug.Log("Error: number of replacement characters is different");
        }
        else
        {
            this.lang = replaceLang;
            this.charCount = fromChar.Length;
            this.from = new char[this.charCount];
            this.to = new char[this.charCount];
            for (int i = 0; i < this.charCount; i++)
            {
                this.from[i] = fromChar[i];
                this.to[i] = toChar[i];
            }
        }
    }

    public virtual char GetReplaceableChar(char fromChar)
    {
        char result = fromChar;
        // The first matching position wins; e.g. from "ab" and to "AB" map 'b' to 'B', and an
        // unmapped character comes back unchanged.
        for (int i = 0; i < this.charCount; i++)
        {
            if (this.from[i].CompareTo(fromChar) == 0)
            {
                result = this.to[i];
                break;
            }
        }
        return result;
    }
}
