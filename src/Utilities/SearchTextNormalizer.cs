using System.Globalization;
using System.Text;

namespace CardDatabase.DataAccess.Utilities
{
	/// <summary>
	/// Provides functionality to normalize text by removing diacritics and converting to lowercase.
	/// </summary>
	public class SearchTextNormalizer : ISearchTextNormalizer
	{

		/// <summary>
		/// Normalizes the specified text by removing diacritics and converting to lowercase.
		/// </summary>
		/// <param name="text">Text to normalize.</param>
		/// <returns>Normalized lowercase text without diacritics.</returns>
		public string Normalize(string text)
		{
			// Null and empty both return empty.
			if (string.IsNullOrEmpty(text)) return string.Empty;

			// FormD splits accented letters into base letter plus combining marks, e.g. "é" into
			// "e" and a mark.
			var normalizedString = text.Normalize(NormalizationForm.FormD);
			var stringBuilder = new StringBuilder(normalizedString.Length);

			foreach (var character in normalizedString)
			{
				// Dropping non-spacing marks removes the accents while keeping the base letters.
				if (CharUnicodeInfo.GetUnicodeCategory(character) != UnicodeCategory.NonSpacingMark)
				{
					stringBuilder.Append(character);
				}
			}

			// Recomposes the rest, then lowercases culture-independently and trims outer
			// whitespace.
			return stringBuilder.ToString().Normalize(NormalizationForm.FormC).ToLowerInvariant().Trim();
		}

	}
}
