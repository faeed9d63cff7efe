namespace Answers.Data.SGMLParser
{
	/// <summary>
	/// Text helpers for the SGML the dictionary server sends.
	/// </summary>
	public class SGMLParser
	{
		/// <summary>
		/// Replaces the character entities of a server field (&amp;amp;, &amp;middot;, &amp;#601; ...)
		/// by the characters they stand for; the element tags are left as they are.
		/// </summary>
		public static string DecodeString(string str)
		{
			return System.Net.WebUtility.HtmlDecode(str);
		}
	}
}
