namespace RalleNix.Data
{
	/// <summary>
	/// A minimum data type used to represent resorts
	/// </summary>
	public class ResortListItem
	{
		#region Data Members

		/// <summary>
		/// Only name and state are kept.
		/// </summary>
		public string Name		= string.Empty;
		public string State_CC	= string.Empty;

		#endregion
	}
}
