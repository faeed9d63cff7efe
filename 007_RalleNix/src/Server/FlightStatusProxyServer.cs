/*
 * Fetches live status for a single flight leg through the proxy. ConstructURL builds the request
 * from the leg's departure date, carrier, flight number and airports. ProcessResponse then reads
 * the token reply from dataStream into a new FlightStatus and attaches it to that same leg. Flight
 * must be assigned before either step, since both dereference it.
 */
using System;
using System.Text;
using RalleNix.Data;

namespace RalleNix.Server
{
    public class FlightStatusProxyServer : ProxyServerBase
    {
        /// <summary>
        /// This is both the request input and the output target: ProcessResponse writes the result
        /// into its Status.
        /// </summary>
        public FlightLeg Flight;

        public FlightStatusProxyServer()
        {
            delimiter = "!@~";
            BaseURL = "/jexpress/express/";
            BasePage = "flightdata?";
        }

        protected override string ConstructURL()
        {
            // The "fs_d" argument goes to ConstructCommonURLComponents. All five parameters p1 to
            // p5 are always sent.
            StringBuilder url = new StringBuilder(base.ConstructURL() + ConstructCommonURLComponents("fs_d"));
            url.Append("&p1=");
            url.Append(ConstructP1());
            url.Append("&p2=");
            url.Append(ConstructP2());
            url.Append("&p3=");
            url.Append(ConstructP3());
            url.Append("&p4=");
            url.Append(ConstructP4());
            url.Append("&p5=");
            url.Append(ConstructP5());

            return url.ToString();
        }

        protected string ConstructP1()
        {
            // The custom format gives a four-digit year, a two-digit month and a two-digit day
            // joined by hyphens. Only the date part of DepartureDateTime is sent.
            return Flight.DepartureDateTime.ToString("yyyy-MM-dd");
        }

        protected string ConstructP2()
        {
            return Flight.CarrierCode;
        }

        protected string ConstructP3()
        {
            return Flight.FlightNumber;
        }

        protected string ConstructP4()
        {
            return Flight.DepartureAirportCode;
        }

        protected string ConstructP5()
        {
            return Flight.ArrivalAirportCode;
        }

        /// <summary>
        /// Returns false when there is no data, on an "error:" token (storing the message in
        /// LastError), when the start marker is missing, or on any exception.
        /// </summary>
        public bool ProcessResponse()
        {
            if (dataStream == null)
                return false;

            try
            {
                string token = ParseToken(dataStream);
                if (token.StartsWith("error:"))
                {
                    LastError = token.Substring(6);
                    return false;
                }
                if (token.IndexOf("start") < 0)
                    return false;

                // Fields are read in a fixed order: departure fields, then arrival fields, then
                // baggage claim. Each localized token fills a date and a time. Reordering any read
                // shifts every later value.
                FlightStatus status = new FlightStatus();
                status.Equipment = ParseToken(dataStream);
                status.DepartTerminal = ParseToken(dataStream);
                status.DepartGate = ParseToken(dataStream);
                status.DepartScheduled = ParseDateTime(ParseToken(dataStream));
                ParseLocalizedDateTime(ParseToken(dataStream), out status.DepartScheduledDateLoc, out status.DepartScheduledTimeLoc);
                status.DepartActual = ParseDateTime(ParseToken(dataStream));
                ParseLocalizedDateTime(ParseToken(dataStream), out status.DepartActualDateLoc, out status.DepartActualTimeLoc);
                status.DepartStatusCode = ParseToken(dataStream);
                status.DepartStatusMsg = ParseToken(dataStream);
                status.DepartDetailCode = ParseToken(dataStream);
                status.DepartDetailMsg = ParseToken(dataStream);
                status.ArrivalTerminal = ParseToken(dataStream);
                status.ArrivalGate = ParseToken(dataStream);
                status.ArrivalScheduled = ParseDateTime(ParseToken(dataStream));
                ParseLocalizedDateTime(ParseToken(dataStream), out status.ArrivalScheduledDateLoc, out status.ArrivalScheduledTimeLoc);
                status.ArrivalActual = ParseDateTime(ParseToken(dataStream));
                ParseLocalizedDateTime(ParseToken(dataStream), out status.ArrivalActualDateLoc, out status.ArrivalActualTimeLoc);
                status.ArrivalStatusCode = ParseToken(dataStream);
                status.ArrivalStatusMsg = ParseToken(dataStream);
                status.ArrivalDetailCode = ParseToken(dataStream);
                status.ArrivalDetailMsg = ParseToken(dataStream);
                status.BaggageClaim = ParseToken(dataStream);
                // Status is replaced only after every token has been read. If parsing fails
                // partway, the leg keeps its previous Status.
                Flight.Status = status;
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
