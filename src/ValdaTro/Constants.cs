namespace ValdaTro
{
	/// <summary>
	/// Fixed numbers shared by the game's scripts.
	/// </summary>
	public static class Constants
	{
		public const int SecondsInMinute = 60;
	}
}
