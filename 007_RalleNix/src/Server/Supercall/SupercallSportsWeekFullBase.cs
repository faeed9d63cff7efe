/*
 * Shared request and reply handling for the weekly full schedule of four leagues; each subclass
 * supplies only its feed id and the cache that receives the schedule. The request's three
 * parameters are super_schedule, week_full with optional conferences, and null. ProcessResponse
 * splits the reply on "~", rejects error replies, steps over optional marker tokens and hands the
 * week_full section to the subclass's ProcessWeeklyFull, which advances the shared index. A
 * successful load marks that league dirty in SportsCache.
 */
using System;
using System.Text;
using System.Web;

using RalleNix.Interfaces;
using RalleNix.Data;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall
{
	public abstract class SupercallSportsWeekFullBase : ISupportSupercall
	{
		private string Delimiter						= "~";
		private string ProductID						= "SPO";
		private string FeedID							= string.Empty;
				
		public SupercallSportsWeekFullBase(string feedID)
		{
			FeedID										= feedID;
		}

		protected string ConstructP1() { return "super_schedule"; }
		/// <summary>
		/// Conferences "east" would give "week_full:east". The base returns empty, so plain
		/// "week_full" is sent unless a subclass overrides GetSelectedConferences.
		/// </summary>
		protected string ConstructP2() 
		{
			string conferences = GetSelectedConferences();
			
			if (conferences != string.Empty)
				return "week_full:" + conferences;
			else
				return "week_full";
		}
		protected string ConstructP3() { return "null"; }
		
		public string GetDesc() { return "Sports Week Full"; }
		public string GetCommand() { return ProductID + "_" + FeedID; }
		/// <summary>
		/// For NBA with id 2:
		/// "&amp;SPO_p1_2=super_schedule&amp;SPO_p2_2=week_full&amp;SPO_p3_2=null".
		/// </summary>
		public string ConstructURL(int id)
		{
			StringBuilder	urlBuf				= new StringBuilder();

			urlBuf.Append("&" + ProductID + "_p1_" + id + "=" + ConstructP1());
			urlBuf.Append("&" + ProductID + "_p2_" + id + "=" + ConstructP2());
			urlBuf.Append("&" + ProductID + "_p3_" + id + "=" + ConstructP3());

			
			return urlBuf.ToString();
		}

		public void ConstructURL(int id, StringBuilder sbURL)
		{
			sbURL.Append(ConstructURL(id));
		}
		public bool ProcessResponse(string data, ProxyServerBase psBase)
		{
			psBase.delimiter = Delimiter;
			string[]		cArgs		= psBase.SplitOnDelimiter(data);
			int				offset		= 0;

			// First check for an error...if we have one, the first item will indicate it
			if (cArgs[offset].IndexOf("error") >= 0)
			{
				Utility.HandleInvalidLogin(cArgs[offset], psBase);
				return false;
			}
			
			// look for the prefix first
			if (cArgs[offset++].IndexOf("start") >= 0)
			{
				// skip past a missing standings marker
				if (!cArgs[offset].Equals("standings") && cArgs[offset].Equals("no-standings"))
				{
					// The condition reduces to the token being "no-standings", so only that token
					// is skipped. Any other token stays at offset for the next checks.
					offset++;
				}
				
				// skip past a missing wildcards marker
				if (!cArgs[offset].Equals("wildcards") && cArgs[offset].Equals("no-wildcards"))
				{
					offset++;
				}
				
				// next token could be week_full/no-week-schedule
				if (cArgs[offset].Equals("week_full"))
				{
					offset++;	// get past the week_full
					// Offset is passed by reference, so it ends past whatever the subclass
					// consumed.
					ProcessWeeklyFull(cArgs, ref offset);
				}
				else if (cArgs[offset].Equals("no-week-schedule"))
				{
					offset++;
				}

				// Set whenever the reply began with start, even if it carried no week schedule. A
				// reply without start also returns true but changes nothing.
				SportsSettings.DateLastUpdated = DateTime.Now;
			}

			return true;
		}

		/// <summary>
		/// Override to add a conference list to the second parameter.
		/// </summary>
		protected virtual string GetSelectedConferences() { return string.Empty; }

		protected abstract void ProcessWeeklyFull(string[] data, ref int ndx);
	}

	public class SupercallSportsNbaWeekFull : SupercallSportsWeekFullBase
	{
		public SupercallSportsNbaWeekFull()
			: base("bs_nba")
		{
		}
		
		protected override void ProcessWeeklyFull (string[] data, ref int ndx)
		{
			// The league is marked dirty only when the load reports success.
			if  (SportsCache.NBAWeeklyFull.LoadWeekFull(data, ref ndx))
				SportsCache.Instance.SetDirty("NBA");
		}
	}

	public class SupercallSportsNhlWeekFull : SupercallSportsWeekFullBase
	{
		public SupercallSportsNhlWeekFull()
			: base("bs_nhl")
		{
		}

		protected override void ProcessWeeklyFull (string[] data, ref int ndx)
		{
		
			if (SportsCache.NHLWeeklyFull.LoadWeekFull(data, ref ndx))
				SportsCache.Instance.SetDirty("NHL");
		}
	}

	public class SupercallSportsNflWeekFull : SupercallSportsWeekFullBase
	{
		public SupercallSportsNflWeekFull()
			: base("bs_nfl")
		{
		}

		protected override void ProcessWeeklyFull (string[] data, ref int ndx)
		{
			if (SportsCache.NFLWeeklyFull.LoadWeekFull(data, ref ndx))
				SportsCache.Instance.SetDirty("NFL");
		}
	}

	public class SupercallSportsMlbWeekFull : SupercallSportsWeekFullBase
	{
		public SupercallSportsMlbWeekFull()
			: base("bs_mlb")
		{
		}

		protected override void ProcessWeeklyFull (string[] data, ref int ndx)
		{
			if (SportsCache.MLBWeeklyFull.LoadWeekFull(data, ref ndx))
				SportsCache.Instance.SetDirty("MLB");
		}
	}
}
