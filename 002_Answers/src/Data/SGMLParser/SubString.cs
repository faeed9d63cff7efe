/*
 * Marks a span of text by its start and end indices, each of which is -1 until set.
 */
namespace Answers.Data.SGMLParser
{
	public class SubString
	{
		#region Methods
		#region Constructor
		public SubString()
		{
		}

		public SubString(int ndxStart, int ndxEnd)
		{
			this.ndxStart = ndxStart;
			this.ndxEnd = ndxEnd;
		}
		#endregion


		/// <summary>
		/// End minus start; for example, 3 and 7 give 4.
		/// </summary>
		public int Width
		{
			get
			{
				return this.ndxEnd - this.ndxStart;
			}
		}

		public bool HasText()
		{
			return ((this.ndxStart != -1) && (this.ndxEnd != -1));
		}
		#endregion

		#region Fields
		public int ndxStart = -1;
		public int ndxEnd = -1;
		#endregion
	}
}
