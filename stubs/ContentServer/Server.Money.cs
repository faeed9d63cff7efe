// STAND-IN (content server replacement): the Money quotes. The batch items MON_s_bl and STI_s_i, both
// sent by SupercallMoneyStocks: MON_s_bl while ChannelManagement.CanUpdate("MONEY") (p1 ".DJI,.IXIC,.SPX,"
// then the portfolio's symbols), STI_s_i without it (p1 "null": the three indices only). The layout is the
// one SupercallMoneyStocks and StockItem.FromDelimitedString read: start~symbols-N~ (STI: indicies-N~),
// then per quote one field the client skips and the 15 StockItem fields Symbol, Trade, Date, Time, Change,
// DayLow, DayHigh, PreviousClose, Volume, Bid, Ask, YearRange, Open, Company, RiCode.
// Data: money/quotes.txt. The change is computed as last trade - previous close. A symbol the file does
// not hold is answered with its symbol and empty fields, which the client reads as 0 with no date: it
// stays in the portfolio as a stock without data (MON rebuilds the client's list from the reply, so a
// dropped symbol would vanish from the user's portfolio).
// The Money news (NEWS_n_apf MARKETS,BUSINESS and HS, UCL_n_ucl BURNS) are category files of
// Server.News.cs: news/MARKETS.txt, BUSINESS.txt, HS.txt and BURNS.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ContentServer
{
    public partial class Server
    {
        const string QuoteDelimiter = "~";

        /// <summary>Sent first in every quote reply, whatever else was asked.</summary>
        static readonly string[] IndexSymbols = { ".DJI", ".IXIC", ".SPX" };

        /// <summary>
        /// p1: the symbols, comma separated. The indices come first; a symbol asked twice is sent once.
        /// </summary>
        [Command("MON_s_bl")]
        Payload MoneyQuotes(Call call)
        {
            List<string> symbols = new List<string>(IndexSymbols);
            foreach (string s in call.P(1).Split(','))
            {
                string symbol = s.Trim().ToUpperInvariant();
                if (symbol.Length > 0 && !symbols.Contains(symbol))
                    symbols.Add(symbol);
            }
            return Quotes("symbols-", symbols);
        }

        /// <summary>The free quotes: the three indices (p1 is "null").</summary>
        [Command("STI_s_i")]
        Payload FreeQuotes(Call call)
        {
            return Quotes("indicies-", new List<string>(IndexSymbols));
        }

        Payload Quotes(string header, List<string> symbols)
        {
            // symbol|company|last|previous close|open|low|high|volume|bid|ask|52-week range|date|time|ric
            Dictionary<string, string[]> quotes = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            foreach (string[] row in ReadTable(Path.Combine("money", "quotes.txt")))
                quotes[row[0].Trim()] = row;

            Payload p = new Payload(QuoteDelimiter).Field("start").Field(header + symbols.Count);
            foreach (string symbol in symbols)
            {
                p.Field(symbol);  // skipped by the client
                string[] q;
                if (!quotes.TryGetValue(symbol, out q))
                {
                    p.Field(symbol);
                    for (int i = 1; i < 15; i++)
                        p.Field(string.Empty);
                    continue;
                }

                double last = double.Parse(q[2], CultureInfo.InvariantCulture);
                double previousClose = double.Parse(q[3], CultureInfo.InvariantCulture);
                string change = Math.Round(last - previousClose, 2).ToString("0.00", CultureInfo.InvariantCulture);

                p.Field(q[0].Trim())    // Symbol
                    .Field(q[2])        // Trade
                    .Field(q[11])       // Date
                    .Field(q[12])       // Time
                    .Field(change)      // Change
                    .Field(q[5])        // DayLow
                    .Field(q[6])        // DayHigh
                    .Field(q[3])        // PreviousClose
                    .Field(q[7])        // Volume
                    .Field(q[8])        // Bid
                    .Field(q[9])        // Ask
                    .Field(q[10])       // YearRange
                    .Field(q[4])        // Open
                    .Field(q[1])        // Company
                    .Field(q[13]);      // RiCode
            }
            return p;
        }
    }
}
