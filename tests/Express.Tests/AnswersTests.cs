using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Answers.Data;
using Microsoft.WindowsMobile.PocketOutlook;
using RalleNix.Controls.DataEntry;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;
using RalleNix.Server;
using Xunit;

namespace Express.Tests
{
    /// <summary>
    /// The 411 directories of Answers as PageOne opens them (ChannelManagement.CanLaunch("411"), then
    /// Answers.Forms.MainForm(0)), driven through the form's own keys, menus and dialogs against the
    /// in-process replacement.
    /// </summary>
    [Collection("ContentServer")]
    public class AnswersTests : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        readonly ContentServer.Server server = new ContentServer.Server(null);
        readonly StringWriter requests = new StringWriter();
        readonly DialogWatch dialogWatch = new DialogWatch();
        readonly List<string> messages = new List<string>();
        Answers.Forms.MainForm form;

        public AnswersTests()
        {
            server.Log = TextWriter.Synchronized(requests);
            server.Start(0);
            Configuration.InitializeProperties(new Dictionary<string, string> { { "serverhost", server.BaseUrl } });
            ExpressSettings settings = ExpressSettings.Instance;
            // the account's daily batch has run today
            ExpressSettings.DailyLastUpdated = DateTime.Now;
            Four11Settings.Proxy.Results.Clear();

            // message boxes are read and closed
            dialogWatch.Otherwise = open =>
            {
                if (open.GetType().Name != "MessageBoxForm")
                    return false;
                messages.Add(Ui.MessageText(open));
                open.Close();
                return true;
            };
        }

        public void Dispose()
        {
            dialogWatch.Dispose();
            if (form != null)
                CloseForm();
            Utility.CommonService = null;
            server.Stop();
        }

        /// <summary>Each white pages search, from the 411 list, finds its listings.</summary>
        [Theory]
        [InlineData(0, "rfFindPersonLast=Smith|rfFindPersonCity=Boston|rfFindPersonState=Massachusetts", "Mary Smith|John Smith|Johnny Smith")]
        [InlineData(1, "rfFindBusinessName=Beacon|rfFindBusinessCity=Boston", "Beacon Florist|Beacon Hill Pizza")]
        [InlineData(2, "rfFindNeighborAddress=14 Beacon St|rfFindNeighborCity=Boston|rfFindNeighborState=Massachusetts", "John Smith|Robert Smithson|Linda Nguyen")]
        [InlineData(3, "rfReverseAddressAddress=75 Marlborough St|rfReverseAddressState=Massachusetts", "Johnny Smith")]
        [InlineData(4, "rfReversePhoneTelephone=6175550104", "Linda Nguyen")]
        public void DirectorySearchFindsItsListings(int item, string fields, string expected)
        {
            Open411();
            Choose(item);
            Fill(fields);
            Search();

            Assert.Equal(Answers.Forms.MainForm.ViewTypes.DirectoriesDetail, form.ViewType);
            Assert.Equal(expected.Split('|'), ResultsShown().ToArray());
        }

        /// <summary>The harmless mistake, a required field left empty, is asked for and nothing is sent.</summary>
        [Fact]
        public void EmptyRequiredFieldIsAskedForAndNotSent()
        {
            Open411();
            Choose(0);
            Fill("rfFindPersonFirst=John|rfFindPersonCity=Boston");
            Search();

            Assert.Equal(new[] { Strings.LastNameRequired }, messages.ToArray());
            Assert.Equal(Answers.Forms.MainForm.ViewTypes.DirectoriesEntry, form.ViewType);
            Assert.DoesNotContain("express30_411.php", requests.ToString());
        }

        /// <summary>A city known only by the start of its name is picked from CityMismatchForm.</summary>
        [Fact]
        public void CityMatchingSeveralIsPickedFromTheList()
        {
            List<string> offered = new List<string>();
            dialogWatch.Answers["CityMismatchForm"] = cities =>
            {
                ISupportRenderedList list = (ISupportRenderedList)cities.GetType().GetField("handler", Any).GetValue(cities);
                do
                    offered.Add((string)list.GetSelectedItem());
                while (list.MoveDown());
                while (list.MoveUp())
                {
                }
                // Down to "Springfield, IL", Return
                MethodInfo key = cities.GetType().GetMethod("CityMismatchForm_KeyDown", Any);
                key.Invoke(cities, new object[] { cities, new KeyEventArgs(Keys.Down) });
                key.Invoke(cities, new object[] { cities, new KeyEventArgs(Keys.Return) });
            };

            Open411();
            Choose(0);
            Fill("rfFindPersonLast=Brown|rfFindPersonCity=Spring");
            Search();

            Assert.Equal(new[] { "Spring Valley, NY", "Springfield, IL", "Springfield, MA" }, offered.ToArray());
            Assert.Equal("Springfield", Field("rfFindPersonCity").StrFieldValue);
            Assert.Equal(Answers.Forms.MainForm.ViewTypes.DirectoriesEntry, form.ViewType);

            Search();
            Assert.Equal(new[] { "Karen Brown", "Michael Brown" }, ResultsShown().ToArray());
        }

        /// <summary>Yellow pages (from the combined front page) show the recommended listings, then all.</summary>
        [Fact]
        public void YellowPagesShowRecommendedThenAll()
        {
            form = new Answers.Forms.MainForm(2);
            form.Show();
            Ui.Pump();
            Choose(1);
            Fill("rfYellowPagesFind=pizza|rfYellowPagesCity=Boston|rfYellowPagesState=Massachusetts");
            Search();

            Assert.Equal(new[] { "Regina Pizzeria" }, ResultsShown().ToArray());
            // up from the list to the Recommended / All selector, right to All, Return
            Key(Keys.Up);
            Key(Keys.Right);
            Key(Keys.Return);
            Assert.Equal(new[] { "Back Bay Pizza House", "Beacon Hill Pizza" }, ResultsShown().ToArray());
        }

        /// <summary>
        /// A result is called, added to the contacts, mapped and routed (through PageOne's common
        /// service); Back, the previous results, clear and last entries.
        /// </summary>
        [Fact]
        public void ResultIsCalledAddedMappedAndThePreviousResultsAndEntriesCome()
        {
            CommonServiceCalls pageOne = new CommonServiceCalls();
            Utility.CommonService = pageOne;
            Open411();
            Choose(0);
            Fill("rfFindPersonLast=Smith|rfFindPersonCity=Boston|rfFindPersonState=Massachusetts");
            Search();
            Key(Keys.Down);

            string outbox = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "outbox.txt");
            int before = File.Exists(outbox) ? File.ReadAllText(outbox).Length : 0;
            Menu("menuDial_Click");
            Assert.Contains("Number: 6175550101\n", File.ReadAllText(outbox).Substring(before));

            Menu("menuExportToContacts_Click");
            Assert.Equal(new[] { "John Smith added to Contacts." }, messages.ToArray());
            Contact added = null;
            foreach (Contact c in new OutlookSession().Contacts.Items)
                if (c.FirstName == "John" && c.LastName == "Smith")
                    added = c;
            Assert.Equal("12 Beacon St", added.HomeAddressStreet);
            Assert.Equal("6175550101", added.HomeTelephoneNumber);

            Menu("menuMap_Click");
            Menu("menuItemDirectionsTo_Click");
            Menu("menuItemDirectionsFrom_Click");
            Menu("menuMapAll_Click");
            Assert.Equal(new[] { "map 12 Beacon St Boston, MA 02108 US", "to 12 Beacon St Boston, MA 02108 US",
                "from 12 Beacon St Boston, MA 02108 US", "all 411-r2.r1.r7" }, pageOne.Calls.ToArray());
            Assert.Equal(Screen.PrimaryScreen.Bounds.Width, pageOne.MapAll.MapImage.Width);
            Assert.True(pageOne.MapAll.Latitude > 42.3 && pageOne.MapAll.Latitude < 42.4);

            // Back to the entry, the previous results again without a request
            form.Close();
            Ui.Pump();
            Assert.Equal(Answers.Forms.MainForm.ViewTypes.DirectoriesEntry, form.ViewType);
            int sent = Count(requests.ToString(), "express30_411.php");
            Menu("menuItemPrevResults_Click");
            Assert.Equal(Answers.Forms.MainForm.ViewTypes.DirectoriesDetail, form.ViewType);
            Assert.Equal(new[] { "Mary Smith", "John Smith", "Johnny Smith" }, ResultsShown().ToArray());
            Assert.Equal(sent, Count(requests.ToString(), "express30_411.php"));

            // the entries are kept when the form closes: Clear, then Last entries brings them back
            CloseForm();
            // also over PageOne's exits (RenderedControl.SaveCache), one of them in a run that never opens 411
            FieldInfo entries = typeof(RenderedControl).Assembly.GetType("RalleNix.Controls.DataEntry.ControlCache").GetField("_SingleInstance", Any);
            RenderedControl.SaveCache();
            entries.SetValue(null, null);
            RenderedControl.SaveCache();
            entries.SetValue(null, null);
            Open411();
            Choose(0);
            Assert.Equal(string.Empty, Field("rfFindPersonLast").StrFieldValue);
            Menu("menuItemLastEntries_Click");
            Assert.Equal("Smith", Field("rfFindPersonLast").StrFieldValue);
            Assert.Equal("Boston", Field("rfFindPersonCity").StrFieldValue);
        }

        /// <summary>A listing without a phone number has no Call in its row menu, whose first entry adds it to the contacts.</summary>
        [Fact]
        public void RowMenuOfAListingWithoutPhoneAddsItToTheContacts()
        {
            Open411();
            Choose(0);
            Fill("rfFindPersonLast=Smith|rfFindPersonCity=Boston|rfFindPersonState=Massachusetts");
            Search();
            Key(Keys.Down);
            ISupportRenderedList list = (ISupportRenderedList)typeof(Answers.Controls.SearchResultsControl).GetField("handler", Any).GetValue(null);
            ((Four11Result)list.GetSelectedItem()).Phone = string.Empty;

            string outbox = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "outbox.txt");
            string sent = File.Exists(outbox) ? File.ReadAllText(outbox) : string.Empty;
            // Return on the row opens its menu, Return again picks the first entry
            Key(Keys.Return);
            Key(Keys.Return);

            Assert.Equal(new[] { "John Smith added to Contacts." }, messages.ToArray());
            Assert.Equal(sent, File.Exists(outbox) ? File.ReadAllText(outbox) : string.Empty);
        }

        /// <summary>Search() (PageOne's search for the maps) returns the address of the listing chosen.</summary>
        [Fact]
        public void SearchReturnsTheChosenListingsAddress()
        {
            Assert.True(ChannelManagement.CanLaunch("411"));
            form = new Answers.Forms.MainForm(0);
            bool driven = false;
            System.Windows.Forms.Timer user = new System.Windows.Forms.Timer();
            user.Interval = 100;
            user.Tick += delegate
            {
                if (driven || !form.Visible)
                    return;
                driven = true;
                user.Stop();
                Choose(1);
                Fill("rfFindBusinessName=Regina|rfFindBusinessCity=Boston");
                Search();
                Key(Keys.Return);
            };
            user.Start();

            string address = form.Search();

            Assert.Equal("11 Thacher St Boston, MA 02113", address);
            Assert.Equal(Answers.Forms.MainForm.ViewTypes.ReturnResult, form.ViewType);
            form.Dispose();
            form = null;
        }

        /// <summary>Dictionary: a word is looked up and its entry shown, with the word added to the history.</summary>
        [Fact]
        public void WordIsLookedUpAndItsDefinitionShown()
        {
            OpenDictionary();
            TypeWord("absolute");
            Search();

            Assert.Equal(Answers.Forms.MainForm.ViewTypes.DictionaryDetail, form.ViewType);
            Assert.Equal(Answers.Controls.DictionaryDetailControl.ViewTypes.Dictionary, Detail().ViewType);
            Assert.Equal("absolute", DictionarySettings.NOADWord.Word);
            Assert.StartsWith("<hw>ab\u00B7so\u00B7lute</hw> <pr>\u02C8abs\u0259", DictionarySettings.NOADWord.Definition);
            Assert.Equal("absolute", History.GetItemAt(0).NOADWord.Word);
            Assert.Equal(1, Count(requests.ToString(), "express30_oxford.php"));
        }

        /// <summary>Dictionary: the thesaurus entry of the word, from the menu.</summary>
        [Fact]
        public void ThesaurusEntryOfTheWordIsShown()
        {
            OpenDictionary();
            TypeWord("absolute");
            Search();
            Menu("menuThesaurus_Click");

            Assert.Equal(Answers.Controls.DictionaryDetailControl.ViewTypes.Thesaurus, Detail().ViewType);
            Assert.Equal(1, Detail().simpleSelector.Index);
            Assert.Contains("<core>complete</core>, total, utter", DictionarySettings.AWTWord.Definition);
        }

        /// <summary>Dictionary: the index around the word, and its Next 20 row asking for the next page by id.</summary>
        [Fact]
        public void IndexListsTheNeighboursAndPagesOnByTwenty()
        {
            OpenDictionary();
            TypeWord("absolute");
            Search();
            Menu("menuIndex_Click");

            Answers.Controls.DictionaryDetailControl detail = Detail();
            Assert.Equal(Answers.Controls.DictionaryDetailControl.ViewTypes.Index, detail.ViewType);
            Assert.Equal(new[] { "<< Previous 20 >>", "able", "about", "absolute", "absorb" },
                detail.handler.Items.GetRange(0, 5).ConvertAll(i => i.ToString()).ToArray());
            Assert.Equal(3, detail.handler.Index);
            Assert.Equal("<< Next 20 >>", detail.handler.Items[detail.ndxNext].ToString());

            // down to "<< Next 20 >>", Return
            for (int i = 0; i < 30 && detail.handler.Index < detail.ndxNext; i++)
                Key(Keys.Down);
            Key(Keys.Return);
            WaitForServer();

            Assert.Equal(Answers.Controls.DictionaryDetailControl.ViewTypes.Index, detail.ViewType);
            // the last of the 20 after "absolute", with the 20 before it and the 18 left after it
            Assert.Equal("amazing", DictionarySettings.NOADWord.Word);
            Assert.Equal("absolute", DictionarySettings.ItemsBefore[0].Word);
            Assert.Equal(20, DictionarySettings.ItemsBefore.Count);
            Assert.Equal("ancient", DictionarySettings.ItemsAfter[0].Word);
            Assert.Equal(18, DictionarySettings.ItemsAfter.Count);
            Assert.Equal("amazing", detail.handler.GetSelectedItem().ToString());
            // a page turn is no new look-up
            Assert.Equal(1, History.GetItemCount());
        }

        /// <summary>Dictionary: a word not in it shows the index at the closest word.</summary>
        [Fact]
        public void UnknownWordShowsTheIndexAtTheClosestWord()
        {
            OpenDictionary();
            TypeWord("absolutly");
            Search();

            Assert.Equal(Answers.Forms.MainForm.ViewTypes.DictionaryDetail, form.ViewType);
            Assert.Equal(-1, DictionarySettings.NOADWord.ID);
            Assert.Equal(Answers.Controls.DictionaryDetailControl.ViewTypes.Index, Detail().ViewType);
            Assert.Equal("absolute", Detail().handler.GetSelectedItem().ToString());
            Assert.Equal(0, History.GetItemCount());
        }

        /// <summary>
        /// Dictionary: a word of the history is shown again without a request; the history is kept in
        /// its cache when the form closes.
        /// </summary>
        [Fact]
        public void WordFromTheHistoryIsShownWithoutRequestAndTheHistoryIsKept()
        {
            OpenDictionary();
            TypeWord("beach");
            Search();
            TypeWordAfterBack("able");
            Search();
            TypeWordAfterBack("beach");
            Search();

            Assert.Equal(2, Count(requests.ToString(), "express30_oxford.php"));
            Assert.Equal(Answers.Forms.MainForm.ViewTypes.DictionaryDetail, form.ViewType);
            Assert.Equal("beach", DictionarySettings.NOADWord.Word);
            Assert.Contains("sandy shore", DictionarySettings.NOADWord.Definition);

            CloseForm();
            History.Clear();
            History.Instance.LoadFromCache();
            // the word seen last comes first
            Assert.Equal(new[] { "beach", "able" }, new[] { History.GetItemAt(0).NOADWord.Word, History.GetItemAt(1).NOADWord.Word });
        }

        /// <summary>Dictionary: a word tapped in the history, then Search, is shown from the history.</summary>
        [Fact]
        public void WordTappedInTheHistoryIsShownWithoutRequest()
        {
            OpenDictionary();
            TypeWord("able");
            Search();
            TypeWordAfterBack("abz");
            Search();
            form.Close();
            Ui.Pump();

            // a tap on "able", the history's first row (the word's edit box is open)
            object frontPage = form.GetType().GetField("dictionaryFrontPage", Any).GetValue(form);
            Control history = (Control)frontPage.GetType().GetField("rlHistory", Any).GetValue(frontPage);
            Ui.Tap(history, 20, 5);
            Search();

            Assert.Equal(2, Count(requests.ToString(), "express30_oxford.php"));
            Assert.Equal(Answers.Forms.MainForm.ViewTypes.DictionaryDetail, form.ViewType);
            Assert.Equal("able", DictionarySettings.NOADWord.Word);
        }

        /// <summary>Dictionary: the pronunciation guide from the entry, turned a page on, and Back.</summary>
        [Fact]
        public void PronunciationGuideTurnsItsPages()
        {
            OpenDictionary();
            TypeWord("able");
            Search();
            Menu("menuPronunciation_Click_1");

            Answers.Controls.PronunciationGuideControl guide = (Answers.Controls.PronunciationGuideControl)form.GetType()
                .GetField("pronunciationGuideControl", Any).GetValue(form);
            Assert.Equal(Answers.Forms.MainForm.ViewTypes.Pronunciation, form.ViewType);
            Assert.False(guide.CanMovePrev());
            Menu("menuItemNextPage_Click");
            Assert.True(guide.CanMovePrev());
            Menu("menuItemNextPage_Click");
            Menu("menuItemNextPage_Click");
            Assert.False(guide.CanMoveNext());

            form.Close();
            Ui.Pump();
            Assert.Equal(Answers.Forms.MainForm.ViewTypes.DictionaryDetail, form.ViewType);
        }

        /// <summary>Dictionary: Search with no word typed does nothing.</summary>
        [Fact]
        public void EmptyWordIsNotLookedUp()
        {
            OpenDictionary();
            TypeWord(string.Empty);
            Search();

            Assert.Equal(Answers.Forms.MainForm.ViewTypes.DictionaryFrontPage, form.ViewType);
            Assert.Empty(messages);
            Assert.DoesNotContain("express30_oxford.php", requests.ToString());
        }

        /// <summary>PageOne's part as the results use it: records what it is asked to show.</summary>
        class CommonServiceCalls : IProvideCommonService
        {
            public readonly List<string> Calls = new List<string>();
            public MapAllData MapAll;

            bool IProvideCommonService.MapAll(MapAllData data) { Calls.Add("all " + data.ID); MapAll = data; return false; }
            public bool MapLocation(string location, string cc) { Calls.Add("map " + location + " " + cc); return false; }
            public bool DirectionsTo(string location, string cc) { Calls.Add("to " + location + " " + cc); return false; }
            public bool DirectionsFrom(string location, string cc) { Calls.Add("from " + location + " " + cc); return false; }
            public bool DisplayProduct(string productId) { return false; }
            public bool DisplayCategory(string categoryId, out bool Purchased) { Purchased = false; return false; }
            public bool DisplayAlert(string messageId) { return false; }
            public bool Search(out string result) { result = string.Empty; return false; }
        }

        /// <summary>The INFO tile's 411 entry: the channel gate, then the 411 list.</summary>
        void Open411()
        {
            Assert.True(ChannelManagement.CanLaunch("411"));
            form = new Answers.Forms.MainForm(0);
            form.Show();
            Ui.Pump();
            Assert.Equal(Answers.Forms.MainForm.ViewTypes.DirectoriesFrontPage, form.ViewType);
            // what the trial start said is not this channel's
            messages.Clear();
        }

        /// <summary>The dictionary tile: its gate, then the dictionary front page, with no history yet.</summary>
        void OpenDictionary()
        {
            History history = History.Instance;
            History.Clear();
            Assert.True(ChannelManagement.CanLaunch("NOAD"));
            form = new Answers.Forms.MainForm(1);
            form.Show();
            Ui.Pump();
            Assert.Equal(Answers.Forms.MainForm.ViewTypes.DictionaryFrontPage, form.ViewType);
            messages.Clear();
        }

        /// <summary>Typing into the word field (the front page opens it for typing).</summary>
        void TypeWord(string word)
        {
            object frontPage = form.GetType().GetField("dictionaryFrontPage", Any).GetValue(form);
            Control field = (Control)frontPage.GetType().GetField("rcWord", Any).GetValue(frontPage);
            foreach (Control edit in field.Controls)
            {
                if (edit is TextBox)
                    edit.Text = word;
            }
        }

        /// <summary>Back to the front page, then a word typed.</summary>
        void TypeWordAfterBack(string word)
        {
            form.Close();
            Ui.Pump();
            Assert.Equal(Answers.Forms.MainForm.ViewTypes.DictionaryFrontPage, form.ViewType);
            TypeWord(word);
        }

        Answers.Controls.DictionaryDetailControl Detail()
        {
            return (Answers.Controls.DictionaryDetailControl)form.GetType().GetField("dictionaryDetailControl", Any).GetValue(form);
        }

        /// <summary>The PageOne menu: the form closes and keeps its entries and history.</summary>
        void CloseForm()
        {
            Menu("menuPageOne_Click");
            // the entries are saved on a thread of their own
            Thread.Sleep(500);
            Ui.Pump();
            form.Dispose();
            form = null;
        }

        /// <summary>
        /// Down to the n-th row of the list shown, then Return; on the entry form, Clear (the form
        /// opens on the last entries).
        /// </summary>
        void Choose(int row)
        {
            for (int i = 0; i < row; i++)
                Key(Keys.Down);
            Key(Keys.Return);
            Menu("menuItemClearEntires_Click");
        }

        RenderedField Field(string name)
        {
            object entry = form.GetType().GetField("dcDirectoriesEntry", Any).GetValue(form);
            return (RenderedField)entry.GetType().GetField(name, Any).GetValue(entry);
        }

        /// <summary>Values typed into the entry fields: "field=value|field=value".</summary>
        void Fill(string fields)
        {
            foreach (string pair in fields.Split('|'))
            {
                string[] kv = pair.Split('=');
                Field(kv[0]).StrFieldValue = kv[1];
            }
        }

        /// <summary>The Search menu, then the wait for the reply.</summary>
        void Search()
        {
            Menu("menuSearch_Click");
            WaitForServer();
        }

        void WaitForServer() => Ui.WaitForServer(form);

        /// <summary>The names of the rows of the results list, top to bottom.</summary>
        List<string> ResultsShown()
        {
            ISupportRenderedList list = (ISupportRenderedList)typeof(Answers.Controls.SearchResultsControl).GetField("handler", Any).GetValue(null);
            List<string> names = new List<string>();
            while (list.MoveUp())
            {
            }
            do
            {
                Four11Result result = list.GetSelectedItem() as Four11Result;
                if (result != null)
                    names.Add(result.Name);
            } while (list.MoveDown());
            while (list.MoveUp())
            {
            }
            return names;
        }

        void Key(Keys key) => Ui.Key(form, key);

        void Menu(string handler) => Ui.Call(form, handler);

        static int Count(string text, string part)
        {
            int n = 0;
            for (int i = text.IndexOf(part); i >= 0; i = text.IndexOf(part, i + 1))
                n++;
            return n;
        }
    }
}
