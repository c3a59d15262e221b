using System.Collections.Generic;

namespace jalnemex.strategy.localization
{
	/// <summary>
	/// Texts of the current language by term key. A key with no text reads as the key itself.
	/// </summary>
	public class LocalizationModel
	{
		public Dictionary<string, string> Terms = new Dictionary<string, string>();

		public string GetLocalizedValue(string key)
		{
			string value;
			return Terms.TryGetValue(key, out value) ? value : key;
		}

		/// <summary>
		/// The term's key is its enum name.
		/// </summary>
		public string GetLocalizedValue(LocalizationTermType term)
		{
			return GetLocalizedValue(term.ToString());
		}

		/// <summary>
		/// As GetLocalizedValue, but a null or empty key gives an empty string.
		/// </summary>
		public string GetLocalizedValueSafe(string key)
		{
			return string.IsNullOrEmpty(key) ? string.Empty : GetLocalizedValue(key);
		}
	}
}
