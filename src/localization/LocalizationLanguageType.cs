/*
 * Languages English, French and German, with None at 0 as the default.
 */
namespace jalnemex.strategy.localization
{
	public enum LocalizationLanguageType
	{
		None,
		English,
		French,
		German
	}
}
