using System;
using System.Text;
using RalleNix.Data;
using RalleNix.Server.Supercall;

namespace Express.Tests
{
    /// <summary>
    /// A premium channel bought the way the program buys it: the test's own call sets the billing
    /// stand-in to accept payments, then PurchaseForm's calls go out (the premium catalog and account,
    /// then SupercallPurchase with SupercallChannelStatus), and the channel's PurchaseExpiration comes
    /// from the server's PRMS_status answer.
    /// </summary>
    static class Premium
    {
        public static void Buy(ContentServer.Server server, string alias)
        {
            server.Billing.AcceptPayments = true;

            // as PurchaseForm.Alias: the premium items and the account
            SupercallProxyServer info = new SupercallProxyServer(true);
            info.Items.Add(new SupercallPremiumPurchaseInfo());
            info.Items.Add(new SupercallAccountStatus());
            info.Process(false);
            info.ProcessResponse();
            PremiumItem item = PremiumSettings.Instance.FindPremiumItemFromAlias(alias);

            // as PurchaseForm's processing step, paid by card
            StringBuilder sbInfo = new StringBuilder();
            foreach (string field in new string[] { AccountSettings.FirstName, AccountSettings.LastName, AccountSettings.Zip,
                AccountSettings.Vref, AccountSettings.CCNumber, AccountSettings.Type, AccountSettings.MM, AccountSettings.YY,
                AccountSettings.CCSecurityCode, AccountSettings.Email, AccountSettings.ShipAddress1, AccountSettings.ShipAddress2,
                AccountSettings.ShipCity, AccountSettings.ShipState, AccountSettings.ShipZip, AccountSettings.ShipPhone })
                sbInfo.Append(field).Append("|");
            SupercallProxyServer ssps = new SupercallProxyServer(true);
            ssps.UseSecureConnection = true;
            SupercallPurchase purchase = new SupercallPurchase(sbInfo.ToString(), item.ID, AccountSettings.Password, false);
            ssps.Items.Add(purchase);
            ssps.Items.Add(new SupercallChannelStatus());
            ssps.Process(false);
            if (!ssps.ProcessResponse() || purchase.ErrorMsg.Length != 0)
                throw new InvalidOperationException("purchase of " + alias + " failed: " + purchase.ErrorMsg);
        }
    }
}
