/*
 * Builds the query-string tail that identifies the account and device to the proxy server; it
 * starts with '&' so it can be appended to a URL that already has parameters.
 */
using System.Text;
using RalleNix.Data;

namespace RalleNix.Miscellaneous {
    public class Preferences {
        /// <summary>
        /// Wi-Fi accounts send the e-mail address with Configuration.ID as sn, and other accounts
        /// send the phone number with the device ID. Both then add the OEM info, carrier and ref
        /// values. Only sn, dn, carrier and ref are URL-encoded; the e-mail and phone are appended
        /// as stored.
        /// </summary>
        public static string GetProxyAuthenticationString() {
            StringBuilder sb = new StringBuilder();
            if ( ExpressSettings.IsWiFiAccount ) {
                sb.Append( "&wifi=y&e=" );
                sb.Append( ExpressSettings.EMail );
                sb.Append( "&sn=" );
                sb.Append( Utility.EncodeURL( Configuration.ID ) );
            } else {
                sb.Append( "&phn=" );
                sb.Append( ExpressSettings.Phone );
                sb.Append( "&sn=" );
                sb.Append( Utility.EncodeURL( Configuration.GetDeviceID() ) );
            }

            sb.Append("&dn=");
            sb.Append( Utility.EncodeURL( Configuration.OEMInfo ) );

            sb.Append( "&carrier=" );
            sb.Append( Utility.EncodeURL( ExpressSettings.CarrierID ) );

            sb.Append( "&ref=" );
            sb.Append( Utility.EncodeURL(Constants.Ref_Id) );



            return sb.ToString();
        }
    }
}
