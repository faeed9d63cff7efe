/*
 * Pairs a country name with its abbreviation, and gives the name when the object is converted to a
 * string.
 */
namespace RalleNix.Miscellaneous {
    public class CountryCode {
        public string Abbreviation = string.Empty;
        public string Country = string.Empty;

        public CountryCode(string country, string abbrev) {
            Country = country;
            Abbreviation = abbrev;
        }

        public override string ToString() {
            return Country;
        }
    }
}
