/*
 * Holds one news story identified by Category and Title, which both Equals and GetHashCode use so
 * that hashing agrees with equality. Serialize and Deserialize write and read a fixed field order,
 * and HasVideo is read only for data at version 4.0 or later. The image is fetched from ImageCache
 * by Number, the ticker text is the Title, and the item key is the item itself.
 */
using System;
using RalleNix.Interfaces;
using System.IO;
using RalleNix.Miscellaneous;
using System.Drawing;

namespace RalleNix.Data
{
	public class NewsItem : ISerializable, ISupportGetTickerText
	{
		public String Category = String.Empty;
		public String Title = String.Empty;
		public String Story = String.Empty;
		public String Number = String.Empty;

		public bool Summary = true;
		
		public bool ReadStory = false;

		/// <summary>
		/// 'U' is the value kept when no flag was read; HasVideo stays 'U' when loading data older
		/// than version 4.0.
		/// </summary>
		public char HasImage = 'U';
		public char HasVideo = 'U';

		public String Timestamp = String.Empty;
		public String ImageCaption = String.Empty;
		public String ImageCredit = String.Empty;

		public Image NewsImage
		{
			get
			{
				Image image = ImageCache.GetImage(Number);
				return image;
			}
		}

		public override bool Equals(object obj)
		{
			NewsItem news = obj as NewsItem;
			bool ret = false;
			if(news != null)
			{
				ret = news.Category.Equals(this.Category) &&
					news.Title.Equals(this.Title);
			}
			return ret;
		}

		public override int GetHashCode()
		{
			return Category.GetHashCode() * 31 + Title.GetHashCode();
		}

		/// <summary>
		/// When story equals this item, copies the read flag onto it, and if story is still a
		/// summary also copies this item's Summary flag, Story and Timestamp; returns whether the
		/// two were equal.
		/// </summary>
		public bool CopyOnEqual(NewsItem story)
		{
			if( this.Equals(story) )
			{
				story.ReadStory = this.ReadStory;
				if(story.Summary)
				{
					story.Summary = this.Summary;
					story.Story = this.Story;
					story.Timestamp = this.Timestamp;
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Field order here must match Deserialize; ImageCaption and ImageCredit are not written.
		/// Any write exception returns false.
		/// </summary>
		public bool Serialize(BinaryWriter writer)
		{
			try
			{
				writer.Write(Category);
				writer.Write(Title);
				writer.Write(Story);
				writer.Write(Number);
				writer.Write(Summary);
				writer.Write(HasImage);
				writer.Write(Timestamp);
				writer.Write(ReadStory);
				writer.Write(HasVideo);	
			}
			catch
			{
				return false;
			}
			return true;
		}

		public bool Deserialize(BinaryReader reader, string version)
		{
			// The version is parsed outside the try, so a malformed version throws instead of
			// returning false.
			double versionNum = double.Parse(version, System.Globalization.CultureInfo.InvariantCulture);
			try
			{
				Category = reader.ReadString();
				Title = reader.ReadString();
				Story = reader.ReadString();
				Number = reader.ReadString();
				Summary = reader.ReadBoolean();
				HasImage = reader.ReadChar();
				Timestamp = reader.ReadString();
				ReadStory = reader.ReadBoolean();
				if(versionNum >= 4.0)
				{
					HasVideo = reader.ReadChar();
				}
			}
			catch
			{
				// A failed read returns false, and any fields read before the failure have already
				// been replaced.
				return false;
			}
			return true;
		}

		public string GetTickerText()
		{
			return Title;
		}

		public object GetItemKey()
		{
			return this;
		}
	}
}
