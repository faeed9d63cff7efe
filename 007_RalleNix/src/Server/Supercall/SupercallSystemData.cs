/*
 * Requests a system-data update from the proxy and loads the reply into shared travel and sports
 * data. ConstructURL appends the account management element for the command, then a section list:
 * five sections when the object was built for a monthly run, and only CCV otherwise.
 * ProcessResponse scans the reply for <Tag>...</Tag> pairs. Known tag names go to a section parser
 * that splits the body on a delimiter and either refills a list on TravelSettings.Instance or
 * hands the fields to a team-list object, while unknown tags are searched again for nested
 * elements. The result is false if a tag cannot be paired or any section parser reports failure.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Server.Supercall {
    public class SupercallSystemData : ISupportSupercall {
        #region privates

        /// <summary>
        /// Chooses the section list ConstructURL sends; fixed at construction.
        /// </summary>
        protected bool bDoMonthly;

        public SupercallSystemData(bool bMonthly) {
            bDoMonthly = bMonthly;
        }

        public String GetDesc() {
            return "System Data";
        }

        public String GetCommand() {
            return "STD_data_updt";
        }

        public void ConstructURL(int id, StringBuilder sbURL) {
            SupercallProxyServer.AccountMgmtURLElement(id, GetCommand(), 1, sbURL);
                        
            // The monthly list names TRAV, FDS, HTS, CCV and SPO, whose inner tags Process has
            // parsers for; otherwise only CCV, the currency list, is requested.
            if(bDoMonthly) {
                sbURL.Append("TRAV,FDS,HTS,CCV,SPO");
            }
            else {
                sbURL.Append("CCV");
            }
        }

        public bool ProcessResponse(String data, ProxyServerBase psBase) {
            // Parses the whole reply; psBase is not used here.
            return Process(data, 0, data.Length);
        }

        /// <summary>
        /// Each pass finds the next start tag within [iStart, iEnd), finds its close tag in the
        /// same range, processes the text between them, and resumes after the close tag. Example:
        /// for &lt;FDS&gt;&lt;AL&gt;body&lt;/AL&gt;&lt;/FDS&gt;, FDS has no parser, so the default
        /// case calls Process again on &lt;AL&gt;body&lt;/AL&gt;, which reaches ProcessFDS_AL with
        /// just body.
        /// </summary>
        protected bool Process(String data, int iStart, int iEnd) {
            bool bRetValue = true;

            while(iStart < iEnd) {
                // find next xml element start
                Regex inner = new Regex(@"\<(\w+)\>");
                Match closeTag;
                // Start-tag search is limited to iEnd, as is the close-tag search below.
                Match m = inner.Match(data, iStart, iEnd - iStart);
                // Returns false at once, setting aside earlier results, whenever text remains in
                // the range but holds no further start tag, including trailing whitespace after
                // the last element; changes already made by earlier sections remain.
                if(!m.Success) {
                    return false;
                }

                iStart = m.Index + m.Value.Length;

                // find next xml element end
                string innerClose = string.Format(@"\</{0}\>", m.Groups[1].Value);
                Regex innerCloseRegex = new Regex(innerClose);
                closeTag = innerCloseRegex.Match(data, iStart, iEnd - iStart);
                if(!closeTag.Success) {
                    return false;
                }

                //see if there is a special function to process this data
                switch(m.Groups[1].Value) {
                    case "TRAV": if(!ProcessTRAV(data, iStart, closeTag.Index)) bRetValue = false; break;
                    case "AL": if(!ProcessFDS_AL(data, iStart, closeTag.Index)) bRetValue = false; break;
                    case "CL": if(!ProcessFDS_CL(data, iStart, closeTag.Index)) bRetValue = false; break;
                    case "HTS": if(!ProcessHTS(data, iStart, closeTag.Index)) bRetValue = false; break;
                    case "CCV": if(!ProcessCCV(data, iStart, closeTag.Index)) bRetValue = false; break;
                    case "MLB": if(!ProcessSPO_MLB(data, iStart, closeTag.Index)) bRetValue = false; break;
                    case "NBA": if(!ProcessSPO_NBA(data, iStart, closeTag.Index)) bRetValue = false; break;
                    case "NFL": if(!ProcessSPO_NFL(data, iStart, closeTag.Index)) bRetValue = false; break;
                    case "NHL": if(!ProcessSPO_NHL(data, iStart, closeTag.Index)) bRetValue = false; break;
                    case "NCAAF": if(!ProcessSPO_NCAAF(data, iStart, closeTag.Index)) bRetValue = false; break;
                    case "NCAAB": if(!ProcessSPO_NCAAB(data, iStart, closeTag.Index)) bRetValue = false; break;
                    case "NCAAW": if(!ProcessSPO_NCAAW(data, iStart, closeTag.Index)) bRetValue = false; break;
                    case "7_TRAV": if(!Process7_TRAV(data, iStart, closeTag.Index)) bRetValue = false; break;
                    // Tags without a parser are treated as containers and searched within their
                    // own bounds; a failure inside marks the whole result false, but scanning of
                    // later siblings continues.
                    default: if(!Process(data, iStart, closeTag.Index)) bRetValue = false; break;
                }

                // skip past the close tag
                iStart = closeTag.Index + closeTag.Value.Length;
            }

            return bRetValue;
        }

        bool ProcessBLOCSOC(String data, int iStart, int iEnd) {
            return true;
        }

        bool ProcessTRAV(String data, int iStart, int iEnd) {
            // Layout: a field containing "start", then "catCount-N", then per category an index,
            // the category name and "links-M", followed by M links of index, company ID, company,
            // phone ID and phone number. Example:
            // start!@~catCount-1!@~0!@~Hotels!@~links-1!@~0!@~C1!@~Co!@~P1!@~123 is ten fields
            // giving one category with one link.
            String[] inputs = SplitOnDelimiter(data, iStart, iEnd, "!@~");

            int index = 0;

            //check all for return index = 0
            if(inputs[index++].IndexOf("start") == -1) {
                return false;
            }

            if(!HasEntries(inputs, index, 1) || !inputs[index].StartsWith("catCount-")) {
                return false;
            }

            int numItems = Utility.ParseInteger(inputs[index++].Substring("catCount-".Length));
            // A count above the number of fields cannot be satisfied, so it is rejected before it
            // is used as Capacity.
            if(numItems < 0 || numItems > inputs.Length) {
                return false;
            }
            // The list is cleared before any item is read, so a failure part way leaves it holding
            // only the categories completed so far.
            TravelSettings.Instance.TravelLinkCatagories.Clear();
            TravelSettings.Instance.TravelLinkCatagories.Capacity = numItems;
            for(int i = 0; i < numItems; i++) {
                // Three fields, the index, the name and the links count, must remain before a
                // category is read.
                if(!HasEntries(inputs, index, 3)) {
                    return false;
                }
                index++;//skip index

                String catagory = inputs[index++];
                TravelLinkCatagoryItem tlci = new TravelLinkCatagoryItem();
                tlci.Catagory = catagory;

                if(!inputs[index].StartsWith("links-")) {
                    return false;
                }

                int numLinks = Utility.ParseInteger(inputs[index++].Substring("links-".Length));
                if(numLinks < 0 || numLinks > inputs.Length) {
                    return false;
                }
                tlci.Items.Capacity = numLinks;
                for(int j = 0; j < numLinks; j++) {
                    // Five fields per link: the leading index, which is skipped, and four values.
                    if(!HasEntries(inputs, index, 5)) {
                        return false;
                    }
                    index++;//skip index

                    TravelLinkItem tli = new TravelLinkItem();
                    tli.CompanyID = inputs[index++];
                    tli.Company = inputs[index++];
                    tli.PhoneNumberID = inputs[index++];
                    tli.PhoneNumber = inputs[index++];
                    tlci.Items.Add(tli);
                }

                TravelSettings.Instance.TravelLinkCatagories.Add(tlci);
            }

            return true;
        }

        bool ProcessFDS_AL(String data, int iStart, int iEnd) {
            String[] inputs = SplitOnDelimiter(data, iStart, iEnd, "!@~");

            int index = 0;

            //check all for return index = 0
            if(inputs[index++].IndexOf("start") == -1) {
                return false;
            }
            
            if(!HasEntries(inputs, index, 1)) {
                return false;
            }
            // Layout: "start", a plain count N, then N code and name pairs, loaded into Airlines
            // in order.
            int numItems = Utility.ParseInteger(inputs[index++]);
            if(numItems < 0 || numItems > inputs.Length) {
                return false;
            }
            TravelSettings.Instance.Airlines.Clear();
            TravelSettings.Instance.Airlines.Capacity = numItems;
            for(int i = 0; i < numItems; i++) {
                if(!HasEntries(inputs, index, 2)) {
                    return false;
                }
                AirlineItem ai = new AirlineItem();
                ai.Code = inputs[index++];
                ai.Name = inputs[index++];
                TravelSettings.Instance.Airlines.Add(ai);
            }

            return true;
        }

        /// <summary>
        /// Accepts a CL section without reading it, so CL never makes Process report failure.
        /// </summary>
        bool ProcessFDS_CL(String data, int iStart, int iEnd) {
            return true;
        }

        bool ProcessHTS(String data, int iStart, int iEnd) {
            String[] inputs = SplitOnDelimiter(data, iStart, iEnd, "!@~");

            int index = 0;

            //check all for return index = 0
            if(inputs[index++].IndexOf("start") == -1) {
                return false;
            }

            if(!HasEntries(inputs, index, 1)) {
                return false;
            }
            // Same layout as the AL section, a count followed by code and name pairs, here loaded
            // into Countries.
            int numItems = Utility.ParseInteger(inputs[index++]);
            if(numItems < 0 || numItems > inputs.Length) {
                return false;
            }
            TravelSettings.Instance.Countries.Clear();
            TravelSettings.Instance.Countries.Capacity = numItems;
            for(int i = 0; i < numItems; i++) {
                if(!HasEntries(inputs, index, 2)) {
                    return false;
                }
                CountryItem ci = new CountryItem();
                ci.Code = inputs[index++];
                ci.Name = inputs[index++];
                TravelSettings.Instance.Countries.Add(ci);
            }

            return true;
        }

        bool ProcessCCV(String data, int iStart, int iEnd) {
            String[] inputs = SplitOnDelimiter(data, iStart, iEnd, "!@~");

            int index = 0;

            //check all for return index = 0
            if(inputs[index++].IndexOf("start") == -1) {
                return false;
            }
             
            if(!HasEntries(inputs, index, 1)) {
                return false;
            }
            // Layout: "start", a count N, then N groups of five fields: key, symbol, name, rate
            // and priority.
            int numItems = Utility.ParseInteger(inputs[index++]);
            if(numItems < 0 || numItems > inputs.Length) {
                return false;
            }
            TravelSettings.Instance.Currencies.Clear();
            TravelSettings.Instance.Currencies.Capacity = numItems;
            for(int i = 0; i < numItems; i++) {
                if(!HasEntries(inputs, index, 5)) {
                    return false;
                }
                CurrencyItem ci = new CurrencyItem();
                ci.Key = inputs[index++];
                ci.Symbol = inputs[index++];
                ci.Name = inputs[index++];

                // Rate uses the invariant culture, so "1.25" reads as one and a quarter on any
                // machine locale; a parse failure in either field ends the section with false
                // before the item is added.
                try {
                    ci.Rate = float.Parse(inputs[index++], CultureInfo.InvariantCulture);
                    ci.Priority = Utility.ParseInteger(inputs[index++]);
                }
                catch {
                    return false;
                }

                TravelSettings.Instance.Currencies.Add(ci);
            }

            return true;
        }

        bool ProcessSPO_MLB(String data, int iStart, int iEnd) {
            // Sport sections use a one-character delimiter and carry no count; the whole field
            // array goes to the team-list object.
            String[] inputs = SplitOnDelimiter(data, iStart, iEnd, "~");
            //inputs[0] would be error:=errormessage
            if(inputs[0].IndexOf("error") >= 0) {
                return false;
            }
            SupercallSportsMlbTeamList sstl = new SupercallSportsMlbTeamList();
            sstl.ProcessData(inputs);

            return true;
        }

        /// <summary>
        /// NBA, NFL, NHL and the three NCAA sections below follow the MLB pattern, differing only
        /// in the team-list type they create.
        /// </summary>
        bool ProcessSPO_NBA(String data, int iStart, int iEnd) {
            String[] inputs = SplitOnDelimiter(data, iStart, iEnd, "~");

            //inputs[0] would be error:=errormessage
            if(inputs[0].IndexOf("error") >= 0) {
                return false;
            }

            SupercallSportsNbaTeamList sstl = new SupercallSportsNbaTeamList();
            sstl.ProcessData(inputs);

            return true;
        }

        bool ProcessSPO_NFL(String data, int iStart, int iEnd) {
            String[] inputs = SplitOnDelimiter(data, iStart, iEnd, "~");

            //inputs[0] would be error:=errormessage
            if(inputs[0].IndexOf("error") >= 0) {
                return false;
            }

            SupercallSportsNflTeamList sstl = new SupercallSportsNflTeamList();
            sstl.ProcessData(inputs);

            return true;
        }

        bool ProcessSPO_NHL(String data, int iStart, int iEnd) {
            String[] inputs = SplitOnDelimiter(data, iStart, iEnd, "~");
            //inputs[0] would be error:=errormessage
            if(inputs[0].IndexOf("error") >= 0) {
                return false;
            }

            SupercallSportsNhlTeamList sstl = new SupercallSportsNhlTeamList();
            sstl.ProcessData(inputs);

            return true;
        }

        bool ProcessSPO_NCAAF(String data, int iStart, int iEnd) {
            String[] inputs = SplitOnDelimiter(data, iStart, iEnd, "~");

            //inputs[0] would be error:=errormessage
            if(inputs[0].IndexOf("error") >= 0) {
                return false;
            }

            SupercallSportsNcaafTeamList sstl = new SupercallSportsNcaafTeamList();
            sstl.ProcessData(inputs);

            return true;
        }

        bool ProcessSPO_NCAAB(String data, int iStart, int iEnd) {
            String[] inputs = SplitOnDelimiter(data, iStart, iEnd, "~");

            //inputs[0] would be error:=errormessage
            if(inputs[0].IndexOf("error") >= 0) {
                return false;
            }

            SupercallSportsNcaabTeamList sstl = new SupercallSportsNcaabTeamList();
            sstl.ProcessData(inputs);

            return true;
        }

        bool ProcessSPO_NCAAW(String data, int iStart, int iEnd) {
            String[] inputs = SplitOnDelimiter(data, iStart, iEnd, "~");

            //inputs[0] would be error:=errormessage
            if(inputs[0].IndexOf("error") >= 0) {
                return false;
            }

            SupercallSportsNcaawTeamList sstl = new SupercallSportsNcaawTeamList();
            sstl.ProcessData(inputs);

            return true;
        }

        /// <summary>
        /// Layout: a status field "name:=value", then "name:=N", then N items of at least ten
        /// fields: index, display order, list ID, title, subtitle, expiry date or None, type, short
        /// and long description, and image flag. Each item continues with optional image fields and
        /// a detail image block.
        /// </summary>
        bool Process7_TRAV(String data, int iStart, int iEnd) {
            String[] inputs = SplitOnDelimiter(data, iStart, iEnd, "!@~");

            int index = 0;

            String[] subStrings = Regex.Split(inputs[index++], ":=");
            // Any status other than success returns true with LiveTravel untouched.
            if(subStrings.Length > 1 && subStrings[1] == "success") {
                if(!HasEntries(inputs, index, 1)) {
                    return false;
                }
                subStrings = Regex.Split(inputs[index++], ":=");
                // A count field without ":=" is rejected rather than read past.
                if(subStrings.Length < 2) {
                    return false;
                }
                int numItems = Utility.ParseInteger(subStrings[1]);
                if(numItems < 0 || numItems > inputs.Length) {
                    return false;
                }
                TravelSettings.Instance.LiveTravel.Clear();
                TravelSettings.Instance.LiveTravel.Capacity = numItems;
                for(int i = 0; i < numItems; i++) {
                    // Ten is the size of an item with no images; the optional image fields are
                    // checked as they are reached.
                    if(!HasEntries(inputs, index, 10)) {
                        return false;
                    }
                    CallNowItem cni = new CallNowItem();
                    index++;//skip index

                    cni.DisplayOrder = Miscellaneous.Utility.ParseInteger(inputs[index++]);
                    cni.ListID = inputs[index++];
                    cni.Title = inputs[index++];
                    cni.SubTitle = inputs[index++];
                    // An unparseable date is ignored and ExpDate keeps its default, but the field
                    // is still consumed; DateTime.Parse uses the current culture.
                    if(inputs[index] != "None") {
                        try {
                            cni.ExpDate = DateTime.Parse(inputs[index]);
                        }
                        catch {
                        }
                    }
                    index++;//exp date above
                    cni.Type = inputs[index++];

                    // Every item from this section is marked as having details and gets a new
                    // detail object.
                    cni.HasDetails = "Y";
                    cni.Detail = new CallNowItemDetail();
                    cni.Detail.ShortDesc = inputs[index++];
                    cni.Detail.LongDesc = inputs[index++];

                    cni.ImageFlag = inputs[index++];
                    // With flag Y come an extension and a size; jpg is followed by one field that
                    // is skipped and txt by a text field, while any other extension has no extra
                    // field.
                    if(cni.ImageFlag == "Y") {
                        if(!HasEntries(inputs, index, 2)) {
                            return false;
                        }
                        cni.ImageExtension = inputs[index++];
                        cni.ImageSize = Miscellaneous.Utility.ParseInteger(inputs[index++]);
                        if(cni.ImageExtension == "jpg") {
                            // No length check comes before this skip; if it runs past the end, the
                            // next HasEntries call fails instead.
                            index++;//skip image
                        }
                        else if(cni.ImageExtension == "txt") {
                            if(!HasEntries(inputs, index, 1)) {
                                return false;
                            }
                            cni.ImageText = inputs[index++];
                        }
                    }

                    // The detail image flag is required for every item, whatever the main image
                    // flag was.
                    if(!HasEntries(inputs, index, 1)) {
                        return false;
                    }
                    cni.Detail.ImageFlag = inputs[index++];
                    // Same optional block as the main image, stored on the detail object.
                    if(cni.Detail.ImageFlag == "Y") {
                        if(!HasEntries(inputs, index, 2)) {
                            return false;
                        }
                        cni.Detail.ImageExtension = inputs[index++];
                        cni.Detail.ImageSize = Miscellaneous.Utility.ParseInteger(inputs[index++]);
                        if(cni.Detail.ImageExtension == "jpg") {
                            index++;//skip image
                        }
                        else if(cni.Detail.ImageExtension == "txt") {
                            if(!HasEntries(inputs, index, 1)) {
                                return false;
                            }
                            cni.Detail.ImageText = inputs[index++];
                        }
                    }
                    // The item is added only after both image blocks parse, so a failure drops it
                    // while earlier items stay in LiveTravel.
                    TravelSettings.Instance.LiveTravel.Add(cni);
                }
            }

            return true;
        }
        #endregion

        #region utility routines
        /// <summary>
        /// True when at least count fields remain from index; comparing against Length - index
        /// avoids forming index + count. Example: with 10 fields, index 7 passes for count 3 and
        /// fails for 4, and any index past the end fails for every count of zero or more.
        /// </summary>
        private static bool HasEntries(String[] inputs, int index, int count) {
            return inputs != null && index >= 0 && count <= inputs.Length - index;
        }

        protected String[] SplitOnDelimiter(String dataIn, int iStart, int iEnd, String delim) {
            // The range is [iStart, iEnd), the body between a start tag and its close tag.
            String text = dataIn.Substring(iStart, iEnd - iStart);

            if(text != null) {
                // A one-character delimiter uses String.Split; a longer one goes to Regex.Split
                // and is read as a pattern, which for "!@~" matches the three literal characters
                // since none of them is special in a regular expression.
                if(delim.Length == 1) {
                    return text.Split(delim[0]);
                }
                else {
                    return Regex.Split(text, delim);
                }
            }

            return null;
        }
        #endregion
    }
}
