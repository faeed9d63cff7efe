using System.Text;

namespace Answers.Data
{
    // ==============================================================================
    // One 411 listing, as Four11ProxyServer reads it from the server's reply.
    public class Four11Result
    {
        public string BusinessName = string.Empty;
        public string FirstName = string.Empty;
        public string LastName = string.Empty;
        public string HouseNum = string.Empty;
        public string Street = string.Empty;
        public string City = string.Empty;
        public string State = string.Empty;
        public string Country = string.Empty;
        public string Zip = string.Empty;
        public string Distance = string.Empty;
        public string Phone = string.Empty;
        public string Units = string.Empty;             // ExpressSettings.DefaultUnits of the request
        public bool Recommended = false;                // yellow pages: the recommended block

        // ============================================================================
        // The business name, or else the person's first and last name:
        public string Name
        {
            get
            {
                if (BusinessName.Length > 0)
                    return BusinessName;

                return (FirstName + " " + LastName).Trim();
            }
        }

        // House number and street:
        public string Address1
        {
            get { return (HouseNum + " " + Street).Trim(); }
        }

        // "City, State Zip":
        public string Address2
        {
            get
            {
                StringBuilder sb = new StringBuilder(City);

                if (City.Length > 0 && State.Length > 0)
                    sb.Append(", ");
                sb.Append(State);

                if (Zip.Length > 0)
                {
                    sb.Append(" ");
                    sb.Append(Zip);
                }

                return sb.ToString().Trim();
            }
        }
    }
}
