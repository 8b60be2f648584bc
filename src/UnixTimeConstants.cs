namespace CardDatabase.DataAccess
{
	/// <summary>
	/// Constants for Unix timestamp conversions.
	/// </summary>
	public class UnixTimeConstants
	{
		/// <summary>
		/// The maximum allowable value of DateTime in Unix time: DateTime.MaxValue.ToUNIXSeconds()
		/// </summary>
		public const long DateTimeMaxValueInUnixTime = 253402300799L;
	}
}
