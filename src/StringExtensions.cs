namespace CardDatabase.DataAccess
{
	public static class StringExtensions
	{
		/// <summary>
		/// Splits at the last occurrence only, e.g. "a_b_c" on "_" gives ["a_b", "c"]; without a
		/// match the result has one element.
		/// </summary>
		public static string[] SplitOnLast(this string str, string splitSeparator)
		{
			// Check if the separator exists in the string
			int lastIndexOfThisString = str.LastIndexOf(splitSeparator);
			if (lastIndexOfThisString == -1)
			{
				return new string[] { str }; // No separator found, return the whole string in the array
			}

			// Split the string at that index
			return new string[] {
				str.Substring(0, lastIndexOfThisString),         // Everything before the separator
                str.Substring(lastIndexOfThisString + splitSeparator.Length) // Everything after the separator
            };
		}
		/// <summary>
		/// Char overload of the same split; the separator is always one character wide.
		/// </summary>
		public static string[] SplitOnLast(this string str, char splitSeparator)
		{
			// Check if the separator exists in the string
			int lastIndexOfThisString = str.LastIndexOf(splitSeparator);
			if (lastIndexOfThisString == -1)
			{
				return new string[] { str }; // No separator found, return the whole string in the array
			}

			// Split the string at that index
			return new string[] {
				str.Substring(0, lastIndexOfThisString),         // Everything before the separator
                str.Substring(lastIndexOfThisString + 1) // Everything after the separator
            };
		}
	}
}
