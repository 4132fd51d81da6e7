/// <summary>
/// None first, then nine language codes the localization can use.
/// </summary>
[System.Serializable]
public enum LocalizationLang
{
	None,
	EN,
	RU,
	DE,
	FR,
	ES,
	IT,
	KO,
	JA,
	ZH
}
