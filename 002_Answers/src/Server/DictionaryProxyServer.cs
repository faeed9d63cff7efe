/*
 * Requests dictionary data for one word or entry ID plus neighbouring index words, then reads the
 * reply into the shared DictionarySettings. ConstructURL builds the query from ID or Word,
 * Command, ResultLimit and GetNext on top of the base class URL parts. ProcessResults must run
 * after the base class has filled dataStream; it reads tokens in a fixed order: dictionary word,
 * thesaurus word, closest word, then optional before and after lists.
 */
using System;
using Answers.Data.SGMLParser;
using Answers.Data;

namespace Answers.Server
{
	/// <summary>
	/// Summary description for DictionaryProxyServer.
	/// </summary>
	public class DictionaryProxyServer : RalleNix.Server.ProxyServerBase
	{
		#region Proxy Properties
		/// <summary>
		/// dictionary item id - if -1 then we use the Word below
		/// </summary>
		public int ID { get { return _id; } set { _id = value; _word = string.Empty; } }
		/// <summary>
		/// word to request - if empty, then we use the id above
		/// </summary>
		public string Word { get { return _word; } set { _word = value; _id = -1; } }
		/// <summary>
		/// ID and Word are exclusive: setting one resets the other, so whichever was set last
		/// decides the query. Setting ID to 5 and then Word to "cat" sends a word query.
		/// </summary>
		private int _id = -1;
		private string _word = string.Empty;
		#endregion
		#region Proxy Request Parameters
		public string	Command			= "noad_sc";
		public string	ResultLimit		= "20";
		public bool		GetNext			= true;
		#endregion

		public DictionaryProxyServer()
		{
			BasePage = "express30_oxford.php?";
			delimiter = "!@~";
		}

		protected override string ConstructURL()
		{
			string	term	= string.Empty;
			string	termId	= string.Empty;
			string	results	= string.Empty;
			string	direction = string.Empty;

			if (ID == -1)
			{
				term	= "word";
				termId	= Word;
			}
			else
			{
				term	= "id";
				termId	= ID.ToString();
			}

			results		= ResultLimit;
			direction	= GetNext ? "next" : "prev";

			// With ID 42 and the defaults, the base parts are followed by
			// "&p1=id&p2=42&p3=20&p4=next".
			System.Text.StringBuilder sb =new System.Text.StringBuilder(
				base.ConstructURL() + 
				base.ConstructCommonURLComponents(Command));
			sb.Append("&p1="); sb.Append(term);
			sb.Append("&p2="); sb.Append(termId);
			sb.Append("&p3="); sb.Append(results);
			sb.Append("&p4="); sb.Append(direction);
			return sb.ToString();
		}

		public void ProcessResults()
		{
			string	Token	= base.ParseToken(dataStream);
			// An error reply stores the text after the six-character "error:" prefix and returns
			// before the lists are cleared, so earlier DictionarySettings values stay in place.
			if(Token.StartsWith("error:")) 
			{
                RalleNix.Server.ProxyServerBase.LastError	= Token.Substring(6);
				return;
			}

			DictionarySettings.ItemsAfter.Clear();
			DictionarySettings.ItemsBefore.Clear();

			// Noad ID
			if( Token.Length == 0 )
				DictionarySettings.NOADWord.ID = -1;
			else
				DictionarySettings.NOADWord.ID  = RalleNix.Miscellaneous.Utility.ParseInteger(Token);
			// Noad Word
			Token										= base.ParseToken(dataStream);
			DictionarySettings.NOADWord.Word			= SGMLParser.DecodeString(Token);
			// Noad Definition
			Token										= base.ParseToken(dataStream);
			DictionarySettings.NOADWord.Definition		= SGMLParser.DecodeString(Token);

			// AWT ID
			Token										= base.ParseToken(dataStream);
			// An empty ID token becomes -1 for the dictionary and thesaurus words, which the
			// detail view uses to mean no word was found; the closest word's ID is parsed without
			// that check.
			if( Token.Length == 0 )
				DictionarySettings.AWTWord.ID = -1;
			else
				DictionarySettings.AWTWord.ID				= RalleNix.Miscellaneous.Utility.ParseInteger(Token);
			// AWT Word
			Token										= base.ParseToken(dataStream);
			DictionarySettings.AWTWord.Word				= SGMLParser.DecodeString(Token);
			// AWT Definition
			Token										= base.ParseToken(dataStream);
			DictionarySettings.AWTWord.Definition		= SGMLParser.DecodeString(Token);

			// closest word ID
			Token										= base.ParseToken(dataStream);
			DictionarySettings.ClosestWord.ID			= RalleNix.Miscellaneous.Utility.ParseInteger(Token);
			// closest word Word
			Token										= base.ParseToken(dataStream);
			DictionarySettings.ClosestWord.Word			= SGMLParser.DecodeString(Token);

			// how many items before
			Token											= base.ParseToken(dataStream);
			// A count token such as "before-2" is followed by that many ID and word pairs; the
			// number is read after the first hyphen.
			if(Token.IndexOf("before-") >= 0)
			{
				int NumItems								= RalleNix.Miscellaneous.Utility.ParseInteger(Token.Substring(Token.IndexOf('-') + 1));
				// get next token
				Token										= base.ParseToken(dataStream);
				for(int i=0;i<NumItems;i++)
				{
					// The loop stops early if the after marker arrives before the stated count is
					// reached.
					if(Token.IndexOf("after-") == 0)
						break;

					// ID
					int	ID								= RalleNix.Miscellaneous.Utility.ParseInteger(Token);
					// Word
					Token								= base.ParseToken(dataStream);
					// create entry
					DictionaryIndexEntry	entry		= new DictionaryIndexEntry(ID, SGMLParser.DecodeString(Token));
					// Reads ahead, so after the loop Token holds the token following the last
					// pair.
					Token								= base.ParseToken(dataStream);
					// add to list
					DictionarySettings.ItemsBefore.Add(entry);
				}
				// OK, so this is a hack - but it should work!!!!!!!!!
				if(Token.IndexOf("after-") != 0)
					Token										= base.ParseToken(dataStream);
			}

			// how many items after
			if(Token.IndexOf("after-") >= 0)
			{
				// Same layout as the before list, but the loop has no early exit on a marker.
				int NumItems								= RalleNix.Miscellaneous.Utility.ParseInteger(Token.Substring(Token.IndexOf('-') + 1));
				// get next token
				Token										= base.ParseToken(dataStream);
				for(int i=0;i<NumItems;i++)
				{
					// ID
					int		ID								= RalleNix.Miscellaneous.Utility.ParseInteger(Token);
					// Word
					Token								= base.ParseToken(dataStream);
					// create entry
					DictionaryIndexEntry	entry		= new DictionaryIndexEntry(ID, SGMLParser.DecodeString(Token));
					Token								= base.ParseToken(dataStream);
					// add to list
					DictionarySettings.ItemsAfter.Add(entry);
				}
			}
		}
	}
}
