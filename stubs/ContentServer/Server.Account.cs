// STAND-IN (content server replacement): the daily account batch (express30_am_sc.php), the sign-in
// stand-in ACC_create and the ad stand-in express30_advertising.php. Layouts follow the client's parsers
// in 007_RalleNix/src/Server/Supercall/Supercall*.cs and Server/AdvertisingProxyServer.cs field by field.
// Data: alerts.txt, upgrade.txt, premium.txt, default_prefs.txt, zipcodes.txt, travel_numbers.txt,
// airlines.txt, countries.txt, currencies.txt, teams.txt, ads.txt (+ ads/ images).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ContentServer
{
    public partial class Server
    {
        /// <summary>What the server keeps of one account (login: phone number, or e-mail of a WiFi account).</summary>
        class Account
        {
            public string Zip = string.Empty;
            public string Email = string.Empty;
            /// <summary>Saved preference lines per channel alias (without the "pref:=ALIAS" line).</summary>
            public readonly Dictionary<string, List<string>> Prefs = new Dictionary<string, List<string>>();
            /// <summary>The tracking reports received (TRACK_tr_aut p1, as sent).</summary>
            public readonly List<string> Tracking = new List<string>();
            /// <summary>The titles of the alerts sent already: the client adds every alert it gets to its inbox.</summary>
            public readonly List<string> AlertsSent = new List<string>();
        }

        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();

        /// <summary>
        /// Test switch: the PAGEONE version this server offers in UPG_check. null (the default) takes
        /// the version of upgrade.txt. A version above the client's (Utility.Version) is an upgrade.
        /// </summary>
        public string UpgradeVersion { get; set; }

        Account AccountOf(Request request)
        {
            lock (accounts)
            {
                Account account;
                if (!accounts.TryGetValue(request.Login, out account))
                {
                    account = new Account();
                    accounts.Add(request.Login, account);
                }
                return account;
            }
        }

        static Payload AccountReply()
        {
            return new Payload(Payload.AccountDelimiter).Field("status", "success");
        }

        /// <summary>The error layout ACC_create and PREF_* read: the text is the fourth field.</summary>
        static Payload AccountError(string message)
        {
            return new Payload(Payload.AccountDelimiter).Field("status", "error").Field("count", 1)
                .Field("NodeStart").Field("msg", message);
        }

        [Command("TRACK_tr_aut")]
        Payload Tracking(Call call)
        {
            Account account = AccountOf(call.Request);
            lock (account)
                account.Tracking.Add(call.RawP(1));
            return AccountReply();
        }

        [Command("ALRT_alerts")]
        Payload Alerts(Call call)
        {
            Account account = AccountOf(call.Request);
            List<Record> alerts;
            lock (account)
            {
                alerts = ReadRecords("alerts.txt").FindAll(r => !IsExpired(r["expdate"]) && !account.AlertsSent.Contains(r["title"]));
                account.AlertsSent.AddRange(alerts.ConvertAll(r => r["title"]));
            }
            Payload p = AccountReply().Field("count", alerts.Count);
            foreach (Record alert in alerts)
                p.Node(alert);
            return p;
        }

        static bool IsExpired(string date)
        {
            return date.Length > 0 && DateTime.Parse(date, CultureInfo.InvariantCulture) < DateTime.Now;
        }

        /// <summary>p1 "PAGEONE,&lt;version&gt;": one node when the data's version is above the client's, else count:=0.</summary>
        [Command("UPG_check")]
        Payload UpgradeCheck(Call call)
        {
            string[] p1 = call.P(1).Split(',');
            string alias = p1[0];
            string clientVersion = p1.Length > 1 ? p1[1] : string.Empty;

            Record offer = ReadRecords("upgrade.txt").Find(r => string.Equals(r["alias"], alias, StringComparison.OrdinalIgnoreCase));
            string version = null;
            if (offer != null)
                version = (offer["alias"] == "PAGEONE" && UpgradeVersion != null) ? UpgradeVersion : offer["version"];

            if (version == null || CompareVersions(version, clientVersion) <= 0)
                return AccountReply().Field("count", 0);

            // the client reads these five fields by position
            string url = offer["url"].StartsWith("/") ? BaseUrl + offer["url"] : offer["url"];
            return AccountReply().Field("count", 1)
                .Field("NodeStart")
                .Field("alias", offer["alias"])
                .Field("version", version)
                .Field("url", url)
                .Field("upgstatus", offer["upgstatus"])
                .Field("upgmsg", offer["upgmsg"]);
        }

        /// <summary>Dotted versions compared part by part as numbers ("4.20.55" &lt; "4.21.0").</summary>
        static int CompareVersions(string a, string b)
        {
            string[] pa = a.Split('.');
            string[] pb = b.Split('.');
            for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
            {
                int na = 0, nb = 0;
                if (i < pa.Length) int.TryParse(pa[i], out na);
                if (i < pb.Length) int.TryParse(pb[i], out nb);
                if (na != nb)
                    return na.CompareTo(nb);
            }
            return 0;
        }

        /// <summary>
        /// The licence state of each premium channel. This server grants nothing of its own: no Trial
        /// status, and Purchase (with expDate) only for an alias the account bought through an accepted
        /// PUR_purchase (Server.Billing.cs), so the client's own trial and expiry rules decide.
        /// </summary>
        [Command("PRMS_status")]
        Payload ChannelStatus(Call call)
        {
            List<string> aliases = new List<string>();
            foreach (Record item in ReadRecords("premium.txt"))
                if (!aliases.Contains(item["alias"]))
                    aliases.Add(item["alias"]);

            Payload p = AccountReply().Field("count", aliases.Count);
            foreach (string alias in aliases)
            {
                Purchase bought = PurchaseOf(call.Request, alias);
                p.Field("NodeStart").Field("productAlias", alias);
                if (bought != null)
                    p.Field("currentStatus", "Purchase").Field("expDate", bought.ExpDate);
                else
                    p.Field("currentStatus", "None");
            }
            return p;
        }

        [Command("CAT_premium")]
        Payload PremiumCatalog(Call call)
        {
            List<Record> items = ReadRecords("premium.txt");
            Payload p = AccountReply().Field("count", items.Count);
            foreach (Record item in items)
                p.Node(item);
            return p;
        }

        /// <summary>p1: every channel's preference lines, each followed by "!@~"; a channel starts at "pref:=ALIAS".</summary>
        [Command("PREF_save")]
        Payload SavePreferences(Call call)
        {
            Account account = AccountOf(call.Request);
            lock (account)
            {
                List<string> lines = null;
                foreach (string line in call.RawP(1).Split(new string[] { Payload.AccountDelimiter }, StringSplitOptions.None))
                {
                    if (line.StartsWith("pref:="))
                    {
                        lines = new List<string>();
                        account.Prefs[line.Substring("pref:=".Length)] = lines;
                    }
                    else if (lines != null && line.Length > 0)
                        lines.Add(line);
                }
            }
            return AccountReply();
        }

        /// <summary>p1: channel aliases ("PAGEONE,NEWS,..." or "all"); saved preferences, else the defaults.</summary>
        [Command("PREF_get")]
        Payload GetPreferences(Call call)
        {
            Account account = AccountOf(call.Request);
            Dictionary<string, List<string>> defaults = DefaultPreferences(account);
            List<string> aliases = new List<string>();
            foreach (string alias in call.P(1).Split(','))
            {
                if (alias.Equals("all", StringComparison.OrdinalIgnoreCase))
                    aliases.AddRange(defaults.Keys);
                else if (alias.Length > 0)
                    aliases.Add(alias);
            }

            Payload p = AccountReply();
            Payload nodes = new Payload(Payload.AccountDelimiter);
            int count = 0;
            lock (account)
            {
                foreach (string alias in aliases)
                {
                    List<string> lines;
                    if (!account.Prefs.TryGetValue(alias, out lines) && !defaults.TryGetValue(alias, out lines))
                        continue;
                    AddPreferenceNode(nodes, alias, lines);
                    count++;
                }
            }
            return p.Field("count", count).Append(nodes);
        }

        static void AddPreferenceNode(Payload p, string alias, List<string> lines)
        {
            p.Field("NodeStart").Field("pref", alias);
            foreach (string line in lines)
                p.Field(line);
        }

        /// <summary>
        /// Sign-in stand-in: creates (or re-creates) the account of the request's login with the zip
        /// it sends, and answers the default preferences of every channel.
        /// </summary>
        [Command("ACC_create")]
        Payload CreateAccount(Call call)
        {
            string zip = call.Request["zip"];
            if (zip.Length == 0)
                return AccountError("Please enter your ZIP code.");

            Account account = new Account();
            account.Zip = zip;
            account.Email = call.Request["e"];
            lock (accounts)
                accounts[call.Request.Login] = account;

            Dictionary<string, List<string>> defaults = DefaultPreferences(account);
            Payload p = AccountReply().Field("count", defaults.Count);
            foreach (KeyValuePair<string, List<string>> channel in defaults)
                AddPreferenceNode(p, channel.Key, channel.Value);
            return p;
        }

        /// <summary>
        /// default_prefs.txt (the lines after each "pref:=ALIAS"), plus what comes from the account:
        /// its e-mail for PAGEONE and a weather location for its zip (city and state from zipcodes.txt).
        /// </summary>
        Dictionary<string, List<string>> DefaultPreferences(Account account)
        {
            Dictionary<string, List<string>> prefs = new Dictionary<string, List<string>>();
            List<string> lines = null;
            foreach (string[] row in ReadTable("default_prefs.txt"))
            {
                string line = string.Join("|", row);
                if (line.StartsWith("pref:="))
                {
                    lines = new List<string>();
                    prefs.Add(line.Substring("pref:=".Length), lines);
                }
                else if (lines != null)
                    lines.Add(line);
            }

            if (prefs.ContainsKey("PAGEONE") && account.Email.Length > 0)
                prefs["PAGEONE"].Add("emailaddress:=" + account.Email);

            if (prefs.ContainsKey("WEATHER") && account.Zip.Length > 0)
            {
                string[] place = ReadTable("zipcodes.txt").Find(r => r[0] == account.Zip);
                List<string> weather = prefs["WEATHER"];
                weather.Add("loc_count:=1");
                weather.Add("loc:=1");
                weather.Add("type:=wea");
                weather.Add("city:=" + (place != null ? place[1] : string.Empty));
                weather.Add("state:=" + (place != null ? place[2] : string.Empty));
                weather.Add("country:=" + (place != null ? place[3] : "US"));
                weather.Add("zip:=" + account.Zip);
            }
            return prefs;
        }

        /// <summary>
        /// p1: the sections asked for ("TRAV,FDS,HTS,CCV,SPO" monthly, "CCV" daily), each as a nested
        /// element in the order asked: &lt;TRAV&gt;, &lt;FDS&gt;&lt;AL&gt;, &lt;HTS&gt;, &lt;CCV&gt;, &lt;SPO&gt;&lt;MLB&gt;... (see SupercallSystemData).
        /// </summary>
        [Command("STD_data_updt")]
        Payload SystemData(Call call)
        {
            Payload p = new Payload(string.Empty);
            foreach (string section in call.P(1).Split(','))
            {
                switch (section.Trim())
                {
                    case "TRAV":
                        p.Text("<TRAV>").Append(TravelNumbers()).Text("</TRAV>").Append(LiveTravel());
                        break;
                    case "FDS":
                        p.Text("<FDS><AL>").Append(CodeList("airlines.txt")).Text("</AL></FDS>");
                        break;
                    case "HTS":
                        p.Text("<HTS>").Append(CodeList("countries.txt")).Text("</HTS>");
                        break;
                    case "CCV":
                        p.Text("<CCV>").Append(Currencies()).Text("</CCV>");
                        break;
                    case "SPO":
                        p.Text("<SPO>");
                        foreach (string league in Leagues())
                            p.Text("<" + league + ">").Append(TeamList(league)).Text("</" + league + ">");
                        p.Text("</SPO>");
                        break;
                }
            }
            return p;
        }

        /// <summary>start, catCount-N, then per category: index, name, links-M, then per link: index, company id, company, phone id, phone.</summary>
        Payload TravelNumbers()
        {
            // travel_numbers.txt: category|company id|company|phone id|phone, grouped by category in file order
            List<string> categories = new List<string>();
            List<string[]> rows = ReadTable("travel_numbers.txt");
            foreach (string[] row in rows)
                if (!categories.Contains(row[0]))
                    categories.Add(row[0]);

            Payload p = new Payload(Payload.AccountDelimiter).Field("start").Field("catCount-" + categories.Count);
            for (int i = 0; i < categories.Count; i++)
            {
                List<string[]> links = rows.FindAll(r => r[0] == categories[i]);
                p.Field(i + 1).Field(categories[i]).Field("links-" + links.Count);
                for (int j = 0; j < links.Count; j++)
                    p.Field(j + 1).Field(links[j][1]).Field(links[j][2]).Field(links[j][3]).Field(links[j][4]);
            }
            return p;
        }

        /// <summary>start, count, then code/name pairs (airlines of FDS, countries of HTS).</summary>
        Payload CodeList(string file)
        {
            List<string[]> rows = ReadTable(file);
            Payload p = new Payload(Payload.AccountDelimiter).Field("start").Field(rows.Count);
            foreach (string[] row in rows)
                p.Field(row[0]).Field(row[1]);
            return p;
        }

        /// <summary>start, count, then key, symbol, name, rate (US dollars per unit), priority (1 = most common).</summary>
        Payload Currencies()
        {
            List<string[]> rows = ReadTable("currencies.txt");
            Payload p = new Payload(Payload.AccountDelimiter).Field("start").Field(rows.Count);
            foreach (string[] row in rows)
                p.Field(row[0]).Field(row[1]).Field(row[2]).Field(row[3]).Field(row[4]);
            return p;
        }

        /// <summary>The leagues of teams.txt in file order (MLB, NBA, NFL, NHL, NCAAF, NCAAB, NCAAW).</summary>
        List<string> Leagues()
        {
            List<string> leagues = new List<string>();
            foreach (string[] row in ReadTable("teams.txt"))
                if (!leagues.Contains(row[0]))
                    leagues.Add(row[0]);
            return leagues;
        }

        /// <summary>
        /// A league's team list as SupercallSports*TeamList.ProcessData reads it: start, teams-N, then
        /// per team its six fields: league, id, city, name, conference, division. (Also for the sports
        /// channel's own team_list command.)
        /// </summary>
        public Payload TeamList(string league)
        {
            List<string[]> teams = ReadTable("teams.txt").FindAll(r => r[0] == league);
            Payload p = new Payload("~").Field("start").Field("teams-" + teams.Count);
            foreach (string[] team in teams)
                p.Field(team[0]).Field(team[1]).Field(team[2]).Field(team[3]).Field(team[4]).Field(team[5]);
            return p;
        }

        /// <summary>
        /// Ad stand-in (c=all_ads, p1 image set, p2 the client's last update "yyyy-MM-dd HH:mm:ss"):
        /// the ads of ads.txt, or none when ads.txt has not changed since p2. Per ad: NodeStart, id,
        /// type, text, target, expdate, url, [Information: short text, long text, info image], image.
        /// </summary>
        [Page("express30_advertising.php")]
        Payload Advertising(Request request)
        {
            if (request["c"] != "all_ads")
                return Payload.Error("unknown command " + request["c"]);

            DateTime changed = File.GetLastWriteTime(DataFile("ads.txt"));
            changed = changed.AddTicks(-(changed.Ticks % TimeSpan.TicksPerSecond));
            DateTime since;
            bool current = DateTime.TryParseExact(request["p2"], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture,
                DateTimeStyles.None, out since) && since >= changed;
            List<Record> ads = current ? new List<Record>() : ReadRecords("ads.txt");

            Payload p = new Payload(Payload.AccountDelimiter).Field("status", "success").Field("count", ads.Count)
                .Field("lastupdated", changed.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            foreach (Record ad in ads)
            {
                p.Field("NodeStart").Field("id", ad["id"]);
                if (ad["type"].Length > 0)
                    p.Field("type", ad["type"]);
                p.Field("text", ad["text"]).Field("target", ad["target"])
                    .Field("expdate", ad["expdate"].Length > 0 ? ad["expdate"] : "none")
                    .Field("url", ad["url"]);
                if (ad["target"] == "Information")
                {
                    p.Field("shortdesc", ad["shortdesc"]).Field("longdesc", ad["longdesc"]);
                    AdImage(p, ad["infoimage"]);
                }
                if (ad["type"].Length > 0)
                    AdImage(p, ad["image"]);
            }
            return p;
        }

        /// <summary>imageFlag:=N, or imageFlag:=Y, imageType, imageSize and image:= with the raw bytes.</summary>
        void AdImage(Payload p, string file)
        {
            if (file.Length == 0)
            {
                p.Field("imageFlag", "N");
                return;
            }
            byte[] image = File.ReadAllBytes(DataFile(Path.Combine("ads", file)));
            p.Field("imageFlag", "Y").Field("imageType", Path.GetExtension(file).TrimStart('.'))
                .Field("imageSize", image.Length).Text("image:=").Bytes(image);
        }
    }
}
