/// <summary>
/// Keeps one persistent instance that builds eight bitmap fonts and loads three system fonts once,
/// then hands either kind to labels through GetFont. Awake registers the instance, so GetInstance
/// returns null until the first FontManager has woken. The returned object is a LocalizableFont or
/// a UnityEngine.Font, and LabelScript.SetFont tells them apart by runtime type.
/// </summary>
[System.Serializable]
public class FontManager : UnityEngine.MonoBehaviour
{
    private LocalizableFont[] fonts;

    private UnityEngine.Font koreanNormalFont;
    
    private UnityEngine.Font japaneseNormalFont;
    
    private UnityEngine.Font chineseNormalFont;
    
    private static FontManager instance = null;
    
    public static FontManager GetInstance()
    {
        return FontManager.instance;
    }
    
    public virtual void Awake()
    {
        // A second FontManager destroys its own GameObject, so the first instance and its loaded
        // fonts stay in use.
        if (FontManager.instance != null && FontManager.instance != this)
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
        else
        {
            FontManager.instance = this;
            // Sized by the number of FontName values and indexed by enum value; any value not
            // assigned below stays null.
            this.fonts = new LocalizableFont[System.Enum.GetValues(typeof(FontName)).Length];
            this.fonts[(int)FontName.SymbolNormal] = new LocalizableFont("font_a_xml", "Font/");
            this.fonts[(int)FontName.SymbolSmall] = new LocalizableFont("font_a_small_xml", "Font/");
            this.fonts[(int)FontName.FigureNormal] = new LocalizableFont("figures_normal_xml", "Font/");
            this.fonts[(int)FontName.FigureSmall] = new LocalizableFont("figures_normal_small_xml", "Font/");
            this.fonts[(int)FontName.FigureBrown] = new LocalizableFont("figures_brown_xml", "Font/");
            this.fonts[(int)FontName.FigureKafel] = new LocalizableFont("figures_kafel_xml", "Font/");
            this.fonts[(int)FontName.FigureGray] = new LocalizableFont("figures_gray_xml", "Font/");
            this.fonts[(int)FontName.FigureRed] = new LocalizableFont("figures_red_xml", "Font/");
            // If a resource is missing, Resources.Load returns null, and that language font stays
            // null.
            this.koreanNormalFont = UnityEngine.Resources.Load("Font/KoreanNormal", typeof(UnityEngine.Font)) as UnityEngine.Font;
            this.japaneseNormalFont = UnityEngine.Resources.Load("Font/JapaneseNormal", typeof(UnityEngine.Font)) as UnityEngine.Font;
            this.chineseNormalFont = UnityEngine.Resources.Load("Font/ChineseNormal", typeof(UnityEngine.Font)) as UnityEngine.Font;
            UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
        }
    }

    public virtual object GetFont(FontName fontName)
    {
        object result = null;
        // When Global.useUnityFont is set, symbol fonts switch to a system font chosen by the
        // current language. Any language other than Korean, Japanese or Chinese, or a missing
        // Localization instance, returns null.
        if (Global.useUnityFont && ((fontName == FontName.SymbolNormal) || (fontName == FontName.SymbolSmall)))
        {
            Localization localization = Localization.GetInstance();
            if (localization)
            {
                LocalizationLang currentLanguage = localization.currentLanguage;
                if (currentLanguage == LocalizationLang.KO)
                {
                    result = this.koreanNormalFont;
                }
                else if (currentLanguage == LocalizationLang.JA)
                {
                    result = this.japaneseNormalFont;
                }
                else if (currentLanguage == LocalizationLang.ZH)
                {
                    result = this.chineseNormalFont;
                }
            }
        }
        else
        {
            result = this.fonts[((int)(fontName))];
        }
        return result;
    }
}
