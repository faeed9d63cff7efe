// STAND-IN (content server replacement): the billing, licence and catalog part. Billing is a plain
// stand-in that takes no payments: PUR_validate and PUR_purchase (and their _carrierbill forms) answer
// the client's error form unless a test's own call sets Billing.AcceptPayments. The licence part
// (TRI_activate) always refuses. The catalog pages (express30_catalog.php, express30_free.php) answer
// from data/catalog/. Layouts follow 007_RalleNix/src/Server/Supercall/SupercallAccountStatus.cs,
// SupercallValidatePurchase.cs, SupercallPurchase.cs, SupercallPurchaseStatus.cs,
// SupercallCancelSubscription.cs, SupercallTrialActivation.cs and Server/CatalogProxyServer.cs,
// FreeDownloadProxyServer.cs field by field.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ContentServer
{
    /// <summary>The billing stand-in's switch. It refuses every payment unless a test sets AcceptPayments.</summary>
    public class BillingSwitch
    {
        public bool AcceptPayments { get; set; }
    }

    public partial class Server
    {
        /// <summary>One entry of an account's purchase record (what PUR_status lists).</summary>
        class Purchase
        {
            public string SubscriptionID;
            public string ID;
            public string Alias;
            public string Name;
            public string Price;
            public string ExpDate;
            public string AutoBill;
        }

        /// <summary>Test switch: billing.AcceptPayments (default false: every payment is refused).</summary>
        public readonly BillingSwitch Billing = new BillingSwitch();

        readonly Dictionary<string, List<Purchase>> purchases = new Dictionary<string, List<Purchase>>();
        int lastSubscriptionID = 5000;

        const string Unpaid = "Your payment could not be processed.";

        List<Purchase> PurchasesOf(Request request)
        {
            lock (purchases)
            {
                List<Purchase> list;
                if (!purchases.TryGetValue(request.Login, out list))
                {
                    list = new List<Purchase>();
                    purchases.Add(request.Login, list);
                }
                return list;
            }
        }

        /// <summary>The accepted purchase of a premium alias on the request's account, or null.</summary>
        Purchase PurchaseOf(Request request, string alias)
        {
            List<Purchase> list = PurchasesOf(request);
            lock (list)
                return list.Find(p => p.Alias == alias);
        }

        /// <summary>status:=error, count:=1, NodeStart, msg:= (the client takes the first value as the message).</summary>
        static Payload BillingError(string message)
        {
            return AccountError(message);
        }

        /// <summary>
        /// A premium item (premium.txt) or catalog product (catalog/products.txt) by its id, as
        /// (id, alias, name, price, ptype); null when there is none.
        /// </summary>
        Record ProductByID(string id)
        {
            Record item = ReadRecords("premium.txt").Find(r => r["id"] == id);
            return item ?? ReadRecords(Path.Combine("catalog", "products.txt")).Find(r => r["id"] == id);
        }

        /// <summary>PUR_account: the account the client created (ACC_create kept its e-mail and zip).</summary>
        [Command("PUR_account")]
        Payload AccountStatus(Call call)
        {
            Account account = AccountOf(call.Request);
            return AccountReply().Field("count", 1).Field("NodeStart")
                .Field("email", account.Email).Field("fname", string.Empty).Field("lname", string.Empty)
                .Field("pass", string.Empty).Field("spare01", string.Empty).Field("zip", account.Zip)
                .Field("vref", string.Empty).Field("spare02", string.Empty).Field("actype", string.Empty)
                .Field("last4", string.Empty).Field("mmexp", string.Empty).Field("yyexp", string.Empty)
                .Field("ship_addr1", string.Empty).Field("ship_addr2", string.Empty).Field("ship_city", string.Empty)
                .Field("ship_state", string.Empty).Field("ship_zip", string.Empty).Field("ship_phone", string.Empty);
        }

        /// <summary>p1 product id, p2 the card/shipping data. Unpaid unless Billing.AcceptPayments.</summary>
        [Command("PUR_validate")]
        [Command("PUR_validate_carrierbill")]
        Payload ValidatePurchase(Call call)
        {
            if (!Billing.AcceptPayments)
                return BillingError(Unpaid);
            Record product = ProductByID(call.P(1));
            if (product == null)
                return BillingError("Unknown product " + call.P(1));
            return AccountReply().Field("count", 1).Field("NodeStart")
                .Field("subtotal", product["price"]).Field("discount", "0.00").Field("shipping", "0.00")
                .Field("tax", "0.00").Field("total", product["price"]);
        }

        /// <summary>
        /// p1 product id, p2 the card/shipping data, p3 the password. Unpaid unless Billing.AcceptPayments;
        /// an accepted purchase goes into the account's purchase record.
        /// </summary>
        [Command("PUR_purchase")]
        [Command("PUR_purchase_carrierbill")]
        Payload MakePurchase(Call call)
        {
            if (!Billing.AcceptPayments)
                return BillingError(Unpaid);
            Record product = ProductByID(call.P(1));
            if (product == null)
                return BillingError("Unknown product " + call.P(1));

            bool subscription = product["ptype"] == "subscription" || product["ptype"] == "monthly" || product["ptype"] == "yearly";
            Purchase bought = new Purchase();
            lock (purchases)
                bought.SubscriptionID = (++lastSubscriptionID).ToString(CultureInfo.InvariantCulture);
            bought.ID = product["id"];
            bought.Alias = product["alias"];
            bought.Name = product["name"];
            bought.Price = product["price"];
            bought.ExpDate = DateTime.Now.Date.AddMonths(product["ptype"] == "yearly" ? 12 : 1)
                .ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            bought.AutoBill = subscription ? "Y" : "N";
            List<Purchase> list = PurchasesOf(call.Request);
            lock (list)
                list.Add(bought);

            return AccountReply().Field("count", 1).Field("NodeStart")
                .Field("order", bought.SubscriptionID).Field("subtotal", bought.Price).Field("tax", "0.00")
                .Field("total", bought.Price);
        }

        /// <summary>The account's purchase record: count, then per entry subid, id, name, price, expdate, autobill.</summary>
        [Command("PUR_status")]
        Payload PurchaseStatus(Call call)
        {
            return PurchaseRecord(PurchasesOf(call.Request));
        }

        /// <summary>p1 subscription id: removes that entry and answers the record that is left.</summary>
        [Command("PUR_cancel")]
        Payload CancelSubscription(Call call)
        {
            List<Purchase> list = PurchasesOf(call.Request);
            int removed;
            lock (list)
                removed = list.RemoveAll(p => p.SubscriptionID == call.P(1));
            if (removed == 0)
                return BillingError("No subscription " + call.P(1));
            return PurchaseRecord(list);
        }

        static Payload PurchaseRecord(List<Purchase> list)
        {
            lock (list)
            {
                Payload p = AccountReply().Field("count", list.Count);
                foreach (Purchase bought in list)
                    p.Field("NodeStart").Field("subid", bought.SubscriptionID).Field("id", bought.ID)
                        .Field("name", bought.Name).Field("price", bought.Price).Field("expdate", bought.ExpDate)
                        .Field("autobill", bought.AutoBill);
                return p;
            }
        }

        /// <summary>Licence stand-in: a trial is never granted (status:=error, count, NodeStart, msg:=).</summary>
        [Command("TRI_activate")]
        Payload TrialActivation(Call call)
        {
            return BillingError("A trial of " + call.P(1) + " is not available.");
        }

        /// <summary>
        /// c=all (p1 m): status, count, NodeStart, cat_count, per category "cat-ID" and desc, then
        /// NodeStart, product_count and per product "product-N" and its fields, with iconsize and the
        /// icon's bytes after "icon:=". Any other c (p1 product id): the product's image bytes alone.
        /// </summary>
        [Page("express30_catalog.php")]
        Payload Catalog(Request request)
        {
            string folder = DataFile("catalog");
            List<Record> products = ReadRecords(Path.Combine("catalog", "products.txt"));
            if (request["c"] != "all")
            {
                Record item = products.Find(r => r["id"] == request["p1"]);
                if (item == null || item["imagefile"].Length == 0)
                    return AccountError("No image for product " + request["p1"]);
                return new Payload(string.Empty).Bytes(File.ReadAllBytes(Path.Combine(folder, item["imagefile"])));
            }

            List<string[]> categories = ReadTable(Path.Combine("catalog", "categories.txt"));
            Payload p = AccountReply().Field("count", 2).Field("NodeStart").Field("cat_count", categories.Count);
            foreach (string[] category in categories)
                p.Field("cat-" + category[0]).Field("desc", category[1]);
            p.Field("NodeStart").Field("product_count", products.Count);
            string[] fields = { "id", "name", "desc", "cat", "price", "ptype", "poptions", "image", "purl",
                "featured", "shortname", "require_email", "require_shipping" };
            for (int i = 0; i < products.Count; i++)
            {
                p.Field("product-" + (i + 1));
                foreach (string field in fields)
                    p.Field(field, products[i][field]);
                if (products[i]["icon"].Length > 0)
                {
                    byte[] icon = File.ReadAllBytes(Path.Combine(folder, products[i]["icon"]));
                    p.Field("iconsize", icon.Length).Text("icon:=").Bytes(icon);
                }
            }
            return p;
        }

        /// <summary>c=download, p1 product id: the file of a free product (price 0), as raw bytes.</summary>
        [Page("express30_free.php")]
        Payload FreeDownload(Request request)
        {
            Record item = ReadRecords(Path.Combine("catalog", "products.txt")).Find(r => r["id"] == request["p1"]);
            if (item == null || item["file"].Length == 0 || float.Parse(item["price"], CultureInfo.InvariantCulture) != 0)
                return Payload.Error("no free download " + request["p1"]);
            return new Payload(string.Empty).Bytes(File.ReadAllBytes(Path.Combine(DataFile("catalog"), item["file"])));
        }
    }
}
