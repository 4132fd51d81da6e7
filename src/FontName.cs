/// <summary>
/// Eight font names: two symbol fonts, then six figure fonts.
/// </summary>
[System.Serializable]
public enum FontName
{
	SymbolNormal,
	SymbolSmall,
	FigureNormal,
	FigureSmall,
	FigureBrown,
	FigureKafel,
	FigureGray,
	FigureRed
}
