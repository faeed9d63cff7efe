using Answers.Server;
using RalleNix.Server;
using RalleNix.Controls;

namespace Answers.Data
{
	// ==============================================================================
	// Server settings:
	public class Four11Settings
	{
		// Construction ---------------------------------------------------
        public Four11Settings()
        {
        }

		// Save/Restore settings ------------------------------------------
		public static Four11ProxyServer Proxy = new Four11ProxyServer();
	}
}
