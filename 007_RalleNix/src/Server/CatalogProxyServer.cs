/*
 * Requests catalog data from the server and parses the delimited token reply. With Command "all"
 * the reply lists categories and products, which are loaded into the CatalogSettings singleton;
 * with any other command the reply should be the image for ProductID, kept in Image. After Process
 * fetches the data, ApplyData picks the parser by Command and then closes dataStream. Tokens are
 * split on "!@~" and mostly hold name:=value pairs.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Debug;
using RalleNix.Miscellaneous;


namespace RalleNix.Server
{
	public class CatalogProxyServer : ProxyServerBase
	{
		#region Member Variables
		public Image Image = null;
		public string Command = "all";
		public string ChannelTitle = "Express Catalog";
		public string ProductID = String.Empty;

		private string nameValueDelimiter = ":=";
		#endregion
		public CatalogProxyServer()
		{
			delimiter = "!@~";
			BasePage = "express30_catalog.php?";
		}
		protected override string ConstructURL()
		{
			// For "all" the URL ends with "&p1=m"; otherwise it ends with "&p1=" plus ProductID.
			StringBuilder localSb = new StringBuilder(base.ConstructURL() + base.ConstructCommonURLComponents(Command));
			if (Command.Equals("all"))
			{
				localSb.Append("&p1=m");
			}
			else
			{
				localSb.Append("&p1=");
				localSb.Append(ProductID);
			}
			return localSb.ToString();
		}
		public bool ProcessGeneralUpdate()
		{
			String inputLine = String.Empty;
			string[] nameValues;
			
			bool bResult = false;
			inputLine = ParseToken(dataStream);
			if (inputLine == String.Empty)
			{
				return false;
			}
			nameValues = Regex.Split(inputLine, nameValueDelimiter); 
			// Unless the first token's value is "success", the existing catalog is left untouched
			// and false is returned.
			if (nameValues[1].Equals("success"))
			{
				
				CatalogSettings catalog = CatalogSettings.Instance;
				catalog.Categories.Clear();
				catalog.Items.Clear();
				bResult = true;

				// Skips three tokens; the third is expected to carry cat_count.
				inputLine = ParseToken(dataStream);
				inputLine = ParseToken(dataStream);
				inputLine = ParseToken(dataStream);
				nameValues = Regex.Split(inputLine, nameValueDelimiter); 
				int numItems = 0;
				// Without cat_count, no categories are read.
				if (nameValues[0].Equals("cat_count"))
				{
					numItems = Utility.ParseInteger(nameValues[1]);
				}
				CatalogCategory category;
				for (int i=0; i < numItems; i++)
				{
					category = new CatalogCategory();
					inputLine = ParseToken(dataStream);//<NodeStart>
					// Takes the id after the hyphen, so "cat-12" gives "12".
					string[] s = Regex.Split(inputLine, @"\-");//cat-<ID>
					category.ID = s[1];
					inputLine = ParseToken(dataStream);//-desc:=<DESC>
					s = Regex.Split(inputLine, @":=");
					category.Description = s[1];
					catalog.Categories.Add(category);
				}
				inputLine = ParseToken(dataStream);
				if (!inputLine.Equals("NodeStart"))
				{
					return false;
				}
				//<CatList>
				//<NodeStart>
				inputLine = ParseToken(dataStream);
				nameValues = Regex.Split(inputLine, nameValueDelimiter); 
				
				numItems = 0;
				if (nameValues[0].Equals("product_count"))
				{
					numItems = Utility.ParseInteger(nameValues[1]);
				}
				// Presizes the list only when the count is no larger than the bytes left in the
				// stream, so an oversized count cannot force a huge allocation.
				if (numItems > catalog.Items.Capacity && numItems <= dataStream.Length - dataStream.Position) catalog.Items.Capacity = numItems;

				CatalogItem product = null;
				
				while (true)
				{
					inputLine = ParseToken(dataStream);
					// A "product-" token starts a new item and commits the previous one; the last
					// item is added after the loop.
					if (inputLine.IndexOf("product-") == 0)
					{//<NodeStart> of new item
						if (product != null) catalog.Items.Add(product);
						product = new CatalogItem();
						continue;
					}
					// ParseToken returns an empty string at the end of the stream.
					if (inputLine.Equals(String.Empty)) break;//EOF

					string[] s = Regex.Split(inputLine, @":=");
					// Unknown keys match no case and the loop moves on to the next token.
					switch (s[0])
					{
						case "id":
							product.ID = s[1];
							continue;
						case "name":
							product.Name = s[1];
							continue;
						case "desc":
							product.Description = s[1];
							continue;
						case "cat":
							product.Category = s[1];
							continue;
						case "price":
							product.Price = s[1];
							continue;
						case "ptype":
							product.PType = s[1];
							continue;
						case "poptions":
							product.POptions = s[1];
							continue;
						case "image":
							product.HasImage = s[1];
							continue;
						case "purl":
							product.PUrl = s[1];
							continue;
						case "featured":
							product.Featured = s[1];
							continue;
						case "shortname":
							product.ShortName = s[1];
							continue;
						case "require_email":
							product._RequireEmail = s[1];
							continue;
						case "require_shipping":
							product._RequireShipping = s[1];
							continue;
						case "iconsize":
							// The icon's bytes follow inline: the token up to ":=" is consumed,
							// then iSize raw bytes are read, then the trailing delimiter is
							// skipped. With iconsize:=512, 512 bytes are read and the position
							// moves on 3 more. If the size is larger than what remains, the icon
							// is skipped.
							int iSize = Utility.ParseInteger(s[1]);
							if (iSize > 0)
							{
								inputLine = ParseToken(dataStream, ":=");//get the <iconstart>
								if (iSize > dataStream.Length - dataStream.Position)
								{
									break;
								}
								byte[] bytes = new byte[iSize];
								try
								{
									dataStream.Read(bytes, 0, iSize);
									Stream ms = new MemoryStream(bytes, 0, iSize);
									product.Icon = new Bitmap(ms);
									ms.Close();
								}
								catch
								{
									//Forget about the image
								}
								dataStream.Position += delimiter.Length;

							}
							break;
					}
				}
				if (product != null) catalog.Items.Add(product);

				// Counts are filled in only after all items are loaded.
				foreach (CatalogCategory c in catalog.Categories)
				{
					c.NumItems = catalog.GetCategoryItemCount(c.ID);
				}
				
			}
			
			return bResult;
		}

		public void CleanupRequest()
		{
			if (dataStream != null)
			{
				dataStream.Close();
				dataStream = null;
			}
		}
		
		public bool ApplyData()
		{
			bool bResult = false;

			if (Command.Equals("all"))
			{
				bResult = ProcessGeneralUpdate();
			}
			else
			{
				bResult = ProcessImageUpdate();
			}
			
			CleanupRequest();

			return bResult;
		}
		/// <summary>
		/// Tries to decode the whole stream as a bitmap. If that throws, it rewinds and reads the
		/// reply as text tokens, and when the first token contains "error" it shows the msg value
		/// from the fourth token in a message box.
		/// </summary>
		public bool ProcessImageUpdate()
		{
			bool bResult = false;
            try
			{
			   #region Hack:  Force an exception if it is mutated into an invalid image header
				Image = new Bitmap(dataStream);
				#endregion
				bResult = true;
            }
            catch
			{
				string s = String.Empty;
				dataStream.Seek(0, SeekOrigin.Begin);
				s = ParseToken(dataStream);
				if (s.IndexOf("error") >= 0)
				{
					s = ParseToken(dataStream);
					s = ParseToken(dataStream);
					s = ParseToken(dataStream);
					string[] nameValues = Regex.Split(s, nameValueDelimiter); 
					if (nameValues[0].Equals("msg"))
					{
						MessageBox.Show(nameValues[1]);
					}
				}
			}
			return bResult;
		}

		public override HttpWebResponse Process()
		{
			return base.Process(false);
		}
	}
}
