using System;

namespace RalleNix.Server.Supercall
{
	/// <summary>
	/// Exception thrown for authorization errors
	/// </summary>
	public class AuthorizationException : Exception
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public AuthorizationException()
		{
		}
	}
}
