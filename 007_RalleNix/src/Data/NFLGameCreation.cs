/*
 * Builds an NFL game by parsing the shared token array from the given offset.
 */
namespace RalleNix.Data
{
	public class NFLGameCreation : ISupportGameCreation
	{
		#region ISupportGameCreation Members

		public Game CreateGame(string[] data, ref int offset)
		{
			return new NFLGame(data, ref offset);
		}

		#endregion
	}
}
