/*
 * Runs one unattended update pass. Main keeps the device awake, arms a 15-minute watchdog that
 * kills the process, and then calls Initialize, which loads settings and the logging flag. It then
 * branches on network availability. Offline, it only re-registers the auto-update notification
 * five minutes ahead. Online, it computes the next update time, sends the channel batch and then
 * the alerts batch through HandleProcess, disarms the watchdog and saves every cache.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;

using RalleNix.Debug;
using RalleNix.Miscellaneous;
using RalleNix.Data;
using RalleNix.Server;
using RalleNix.Server.Supercall;
using RalleNix.Interfaces;

namespace AutoUpdate
{
	class Program
	{
		/// <summary>
		/// Fires KillProcess 15 minutes after Main starts unless Change(-1, -1) disarms it first;
		/// both branches of Main disarm it.
		/// </summary>
		static private System.Threading.Timer TimeOut;
		/// <summary>
		/// Set only in Initialize when the logautoupdates property is "1", so it stays false until
		/// Initialize has run.
		/// </summary>
		static bool bLogging = false;

		static void Main( string[] args )
		{
			Configuration.IsPocketPC = RalleNix.Miscellaneous.Configuration.PlatformType.Equals( "PocketPC", StringComparison.OrdinalIgnoreCase );
             
			// Sleep is re-allowed on both exits: at the end of Main and in KillProcess, since a
			// killed process never reaches Main's last lines.
			Utility.AllowDeviceSleep( false );

			TimerCallback fp = new TimerCallback( KillProcess );
			if( fp != null )
				TimeOut = new System.Threading.Timer( fp, null, new TimeSpan( 0, 15, 0 ), new TimeSpan( -1L ) );

			// Must come before the network check and the plugin lookups, because it sets bLogging
			// and loads ExpressSettings from the "express" preferences cache.
			Initialize();

			if( !Utility.IsNetworkAvailable( false ) )
			{
				if( bLogging )
					Logging.Log("Autoupdate - Utility.IsNetworkAvailable(false) FAILED");

				// Determine today's date & time
                DateTime today = DateTime.Now;

				// forget last day's alerts
				Utility.SetAutoUpdateNotifyHandler( true, DateTime.MinValue  );

				// The notification is first cleared with MinValue, then set to now plus five
				// minutes; a run at 09:00 with no network retries at 09:05.
				today = today.AddMinutes( 5 ); // handle in five minutes
                RalleNix.Miscellaneous.Utility.SetAutoUpdateNotifyHandler(true, today);

				if( TimeOut != null )
					TimeOut.Change( -1, -1 );
			}
			else
			{
				if (bLogging)
					Logging.Log("Autoupdate - calling Utility.CalcNextAutoUpdateTime(true)");

                RalleNix.Miscellaneous.Utility.CalcNextAutoUpdateTime(true);

				UpdatePageOneChannles();
				UpdateAlerts();

				// Disarmed after both network batches but before SaveToCache, so the cache writes
				// are not cut short by the watchdog.
				if( TimeOut != null )
					TimeOut.Change( -1, -1 );

				SaveToCache();
			}

			Utility.AllowDeviceSleep( true );
			TaskManager.Stop();
		}

		/// <summary>
		/// Runs on a timer thread when the 15-minute limit passes with Main still working on the
		/// network.
		/// </summary>
		static private void KillProcess( object sender )
		{
			Utility.AllowDeviceSleep( true );
			Process process = Process.GetCurrentProcess();
			if( process != null )
				process.Kill();
		}

		static void ScheduleUpdate_Money( SupercallProxyServer ps )
		{
			// Each ScheduleUpdate_ method passes the shared proxy to its channel's UpdateAll only
			// when the plugin with that key is registered and its Update flag is set.
			RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin("STOCKS");
            if (plugin != null && plugin.Update)
				MoneySettings.Instance.UpdateAll( ps );
		}

		static void ScheduleUpdate_News( SupercallProxyServer ps )
		{
			RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin("NEWS");
            if (plugin != null && plugin.Update)
				NewsSettings.Instance.UpdateAll( ps );
		}

		static void ScheduleUpdate_Showbiz( SupercallProxyServer ps )
		{
			RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin("SHOWBIZ");
            if (plugin != null && plugin.Update)
				ShowbizSettings.Instance.UpdateAll( ps );
		}

		static void ScheduleUpdate_Weather( SupercallProxyServer ps )
		{
			RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin("WEATHER");
            if (plugin != null && plugin.Update)
				RalleNix.Handler_Support.LocationListHandler.Instance.UpdateAll( ps );
		}

		static void ScheduleUpdate_Sports( SupercallProxyServer ps )
		{
			RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin("SPORTS");
            if (plugin != null && plugin.Update)
				SportsSettings.Instance.UpdateAll( ps );
		}

		static void ScheduleUpdate_Travel( SupercallProxyServer ps )
		{
			RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin("TRAVEL");
            if (plugin != null && plugin.Update)
				TravelSettings.Instance.UpdateAll( ps );
		}

		static void ScheduleUpdate_TVGuide( SupercallProxyServer ps )
		{
			string TVGuideExe;
			RegisteredPlugin plugin = ExpressSettings.Instance.GetPlugin("TVGUIDE");
            // TV guide also needs ChannelManagement.CanUpdate, and it runs as a separate
            // TVGuide.exe process rather than through the shared proxy, so its results are not
            // part of this pass. A failure to start is ignored.
            if (plugin != null && plugin.Update
				&& ChannelManagement.CanUpdate( "TVGUIDE" ))
			{
				TVGuideExe = Utility.GetInstallLocation() + "\\TVGuide.exe";
				try
				{
					Process p = new Process();
					p.StartInfo.UseShellExecute = true;
					p.StartInfo.Verb = "open";
					p.StartInfo.FileName = TVGuideExe;
					p.StartInfo.Arguments = "AppUpdateAll ZIP:" + ExpressSettings.ZIP;
					p.Start();
				}
				catch
				{
				}
			}
		}

		private static void UpdateAlerts()
		{
			if (bLogging)
				Logging.Log("Autoupdates.UpdateAlerts");

			// Alerts use their own proxy, built with true. When the BLOG plugin is off, it still
			// reaches HandleProcess with no items.
			SupercallProxyServer ps = new SupercallProxyServer(true);
			ps.AutoUpdate = true;

			RegisteredPlugin plugin = null;
			plugin = ExpressSettings.Instance.GetPlugin("BLOG");
			if( plugin != null && plugin.Update )
				ps.Items.Add( new SupercallAlerts() );

			HandleProcess( ps );
		}

		private static void UpdatePageOneChannles()
		{
			if (bLogging)
				Logging.Log("Autoupdates.UpdatePageOneChannles");

			// One proxy collects the requests from every enabled channel so that HandleProcess
			// sends them in a single Process call.
			SupercallProxyServer ps = new SupercallProxyServer();
            ps.AutoUpdate = true;

			ScheduleUpdate_News( ps );
			ScheduleUpdate_Weather( ps );
			ScheduleUpdate_Money( ps );
			ScheduleUpdate_Showbiz( ps );
			ScheduleUpdate_Travel( ps );
			ScheduleUpdate_TVGuide( ps );
			ScheduleUpdate_Sports( ps );
			HandleProcess( ps );
		}

		/// <summary>
		/// ProcessResponse runs only when Process left a dataStream. Any exception is swallowed, so
		/// a failed batch does not stop the next batch or SaveToCache.
		/// </summary>
		static private void HandleProcess( SupercallProxyServer ps )
		{
			try
			{
				if( bLogging )
					Logging.Log("Autoupdates.HandleProcess");

				ps.Silent = true;
				ps.Process();
				if (ps.dataStream != null)
				{
					if (bLogging)
						Logging.Log("\t calling ProcessResponse");

					ps.ProcessResponse();
				}
			}
			catch
			{
				if( bLogging )
					Logging.Log("\t caught exception");
			}
		}

		static private void Initialize()
		{
			Utility.InitializeApplication(0, 0);

			string log = Configuration.GetProperty("logautoupdates");

			if( log.Equals( "1" ) )
				bLogging = true;

			CacheFileTool tool = new CacheFileTool( CacheFileTool.CalcPreferencesFileName( "express" ) );
            tool.Load(ExpressSettings.Instance);
		}

		/// <summary>
		/// Reached only on the online branch, after both batches, so the offline path writes no
		/// caches.
		/// </summary>
		static private void SaveToCache()
		{
			if( bLogging )
				Logging.Log("Autoupdates.SaveToCache Enter");

			MoneySettings.Instance.SaveToCache();
 			NewsSettings.Instance.SaveToCache();
			NewsSettings.proxy.SaveToCache();
			RalleNix.Handler_Support.LocationListHandler.Instance.SaveToCache();
			AlertSettings.Instance.SaveToCache();
			SportsSettings.Instance.SaveToCache();
			SportsCache.Instance.SaveToCache();
			ShowbizSettings.SaveToCache();
			TravelSettings.Instance.SaveToCache();

			if( bLogging )
				Logging.Log("\tcompleted");
		}
	}
}
