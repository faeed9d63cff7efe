// STAND-IN (content server replacement): the news feeds. The batch items NEWS_n_apf and UCL_n_ucl
// (SupercallNews and the news feeds of Money, Sports, Showbiz, Travel, Extras) and the standalone
// pages express30_news.php and express30_uclick.php (NewsProxyServer: summaries, full story, story
// image). Layouts follow those parsers field by field.
// Data: news/<CATEGORY>.txt, one file per category (see news/TOP.txt for the layout), and the story
// images in news/images/. A category nobody has written a file for is sent as an empty block, so a
// new category is just a new file. A feed whose reply has another layout (e.g. ASTROLOGY) gets its
// own handler in its own file as [Command("UCL_n_ucl/ASTROLOGY")]: the command, '/', and p2.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace ContentServer
{
    public partial class Server
    {
        const string NewsDelimiter = "!@~";

        /// <summary>One category file: its title and its stories, newest first.</summary>
        class NewsCategory
        {
            public string ID;
            public string Title = string.Empty;
            public List<Record> Stories = new List<Record>();
        }

        NewsCategory ReadNewsCategory(string id)
        {
            NewsCategory category = new NewsCategory();
            category.ID = id;
            // only plain IDs name a file; anything else is a category with no stories
            if (!Regex.IsMatch(id, "^[A-Za-z0-9]+$") || !File.Exists(DataFile(Path.Combine("news", id + ".txt"))))
                return category;

            List<Record> records = ReadRecords(Path.Combine("news", id + ".txt"));
            if (records.Count > 0)
            {
                category.Title = records[0]["title"];
                category.Stories = records.GetRange(1, records.Count - 1);
            }
            return category;
        }

        /// <summary>The story with this number in any category file, or null.</summary>
        Record FindNewsStory(string number)
        {
            string folder = DataFile("news");
            foreach (string file in Directory.GetFiles(folder, "*.txt"))
            {
                NewsCategory category = ReadNewsCategory(Path.GetFileNameWithoutExtension(file));
                foreach (Record story in category.Stories)
                {
                    if (story["number"] == number)
                        return story;
                }
            }
            return null;
        }

        /// <summary>The full text: the story's paragraphs, one per line.</summary>
        static string FullStoryText(Record story)
        {
            List<string> paragraphs = new List<string>();
            foreach (KeyValuePair<string, string> kv in story)
            {
                if (kv.Key == "story")
                    paragraphs.Add(kv.Value);
            }
            return string.Join("\n", paragraphs.ToArray());
        }

        /// <summary>
        /// The blocks of the categories asked for (p2, comma list), in that order, each holding at
        /// most count stories: category, story count, [title,] then per story the category again
        /// (skipped by the client), title, summary or full text, number, image y/n, video y/n and
        /// timestamp.
        /// </summary>
        void WriteNewsBlocks(Payload p, string categories, bool summary, int count, bool withTitle)
        {
            foreach (string id in categories.Split(','))
            {
                NewsCategory category = ReadNewsCategory(id.Trim());
                int n = Math.Min(count, category.Stories.Count);

                p.Field(category.ID).Field(n);
                if (withTitle)
                    p.Field(category.Title);

                for (int i = 0; i < n; i++)
                {
                    Record story = category.Stories[i];
                    p.Field(category.ID)
                        .Field(story["title"])
                        .Field(summary ? story["summary"] : FullStoryText(story))
                        .Field(story["number"])
                        .Field(story["image"].Length > 0 ? "Y" : "N")
                        .Field("N")
                        .Field(story["timestamp"]);
                }
            }
        }

        /// <summary>
        /// p1 "s" summaries or "a" full stories, p2 the categories, p3 the stories per category.
        /// The reply starts with "start"; each block carries its category's title.
        /// </summary>
        [Command("NEWS_n_apf")]
        [Command("UCL_n_ucl")]
        Payload NewsFeed(Call call)
        {
            MethodInfo own;
            if (commands.TryGetValue(call.Command + "/" + call.P(2), out own))
                return Invoke(own, call);

            Payload p = new Payload(NewsDelimiter).Field("start");
            WriteNewsBlocks(p, call.P(2), call.P(1) != "a", int.Parse(call.P(3)), true);
            return p;
        }

        /// <summary>
        /// NewsProxyServer's requests (c=n_apf or n_ucl): p1 "s"/"a" with p2 categories and p3 count
        /// (blocks without the title field); p1 "i" with p2 a story number (title, full text,
        /// timestamp; all empty for an unknown story, which the client reports as not available);
        /// p1 "image" with p2 a story number (the credit, then the image bytes to the end).
        /// </summary>
        [Page("express30_news.php")]
        [Page("express30_uclick.php")]
        Payload NewsPage(Request request)
        {
            string p1 = request["p1"];
            Payload p = new Payload(NewsDelimiter).Field("start");

            if (p1 == "s" || p1 == "a")
            {
                WriteNewsBlocks(p, request["p2"], p1 == "s", int.Parse(request["p3"]), false);
                return p;
            }

            Record story = FindNewsStory(request["p2"]);
            if (p1 == "i")
            {
                if (story == null)
                    return p.Field(string.Empty).Field(string.Empty).Field(string.Empty);
                return p.Field(story["title"]).Field(FullStoryText(story)).Field(story["timestamp"]);
            }

            if (p1 == "image")
            {
                if (story == null || story["image"].Length == 0)
                    return Payload.Error("no image for story " + request["p2"]);
                byte[] image = File.ReadAllBytes(DataFile(Path.Combine("news", "images", story["image"])));
                // the client reads the image from after the credit to the end of the reply
                return p.Field(story["credit"]).Append(new Payload(string.Empty).Bytes(image));
            }

            return Payload.Error("unknown news request " + p1);
        }
    }
}
