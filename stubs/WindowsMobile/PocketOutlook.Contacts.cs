// Stand-in for Microsoft.WindowsMobile.PocketOutlook (contacts part): OutlookSession, ContactFolder,
// ContactCollection, Contact, ContactProperty. Only the members the Express code calls.
// The device's contact store is the text file contacts.txt in the application folder: it is read on
// first use, and every Contact.Update() writes the whole store back, so contacts added by a job can be
// seen there and are offered again by ChooseContactDialog.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// A session on the device's Pocket Outlook store. Building one touches no file.
    /// </summary>
    public class OutlookSession
    {
        private static readonly ContactFolder contacts = new ContactFolder();
        private static readonly EmailAccountCollection emailAccounts = new EmailAccountCollection();

        public ContactFolder Contacts
        {
            get { return contacts; }
        }

        public EmailAccountCollection EmailAccounts
        {
            get { return emailAccounts; }
        }
    }

    public class ContactFolder
    {
        private ContactCollection items;

        /// <summary>
        /// The contacts of the store, loaded from contacts.txt on first use.
        /// </summary>
        public ContactCollection Items
        {
            get
            {
                lock (this)
                {
                    if (items == null)
                    {
                        items = ContactCollection.Load();
                    }
                    return items;
                }
            }
        }
    }

    public class ContactCollection : IEnumerable
    {
        private const string FileName = "contacts.txt";
        private readonly List<Contact> list = new List<Contact>();

        public int Count
        {
            get { return list.Count; }
        }

        public Contact this[int index]
        {
            get { return list[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }

        /// <summary>
        /// Adds an empty contact to the store; it is written to contacts.txt by its Update().
        /// </summary>
        public Contact AddNew()
        {
            Contact contact = new Contact(this);
            lock (list)
            {
                list.Add(contact);
            }
            return contact;
        }

        internal static ContactCollection Load()
        {
            ContactCollection collection = new ContactCollection();
            string path = DeviceFiles.PathOf(FileName);
            if (!File.Exists(path))
            {
                return collection;
            }

            // One contact per block of "Property=value" lines; blocks are separated by a blank line.
            Contact current = null;
            foreach (string line in File.ReadAllLines(path, DeviceFiles.Text))
            {
                int eq = line.IndexOf('=');
                if (eq <= 0)
                {
                    current = null;
                    continue;
                }
                if (current == null)
                {
                    current = new Contact(collection);
                    collection.list.Add(current);
                }
                current.fields[line.Substring(0, eq)] = Unescape(line.Substring(eq + 1));
            }
            return collection;
        }

        internal void Save()
        {
            StringBuilder sb = new StringBuilder();
            lock (list)
            {
                foreach (Contact contact in list)
                {
                    foreach (KeyValuePair<string, string> field in contact.fields)
                    {
                        if (field.Value.Length > 0)
                        {
                            sb.Append(field.Key).Append('=').Append(Escape(field.Value)).Append('\n');
                        }
                    }
                    sb.Append('\n');
                }
                File.WriteAllText(DeviceFiles.PathOf(FileName), sb.ToString(), DeviceFiles.Text);
            }
        }

        private static string Escape(string value)
        {
            return value.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string value)
        {
            StringBuilder sb = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c == '\\' && i + 1 < value.Length)
                {
                    i++;
                    c = value[i] == 'n' ? '\n' : value[i] == 'r' ? '\r' : value[i];
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// A Pocket Outlook contact. Unset fields read as an empty string, as on the device.
    /// </summary>
    public class Contact
    {
        private readonly ContactCollection owner;
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        internal Contact(ContactCollection owner)
        {
            this.owner = owner;
        }

        private string Get(string name)
        {
            string value;
            return fields.TryGetValue(name, out value) ? value : string.Empty;
        }

        private void Set(string name, string value)
        {
            fields[name] = value ?? string.Empty;
        }

        /// <summary>
        /// Saves the contact (and the rest of the store) to contacts.txt.
        /// </summary>
        public void Update()
        {
            owner.Save();
        }

        internal string GetProperty(ContactProperty property)
        {
            return Get(property.ToString());
        }

        public string FirstName { get { return Get("FirstName"); } set { Set("FirstName", value); } }
        public string LastName { get { return Get("LastName"); } set { Set("LastName", value); } }
        public string CompanyName { get { return Get("CompanyName"); } set { Set("CompanyName", value); } }
        public string Email1Address { get { return Get("Email1Address"); } set { Set("Email1Address", value); } }
        public string HomeAddressStreet { get { return Get("HomeAddressStreet"); } set { Set("HomeAddressStreet", value); } }
        public string HomeAddressCity { get { return Get("HomeAddressCity"); } set { Set("HomeAddressCity", value); } }
        public string HomeAddressState { get { return Get("HomeAddressState"); } set { Set("HomeAddressState", value); } }
        public string HomeAddressPostalCode { get { return Get("HomeAddressPostalCode"); } set { Set("HomeAddressPostalCode", value); } }
        public string HomeAddressCountry { get { return Get("HomeAddressCountry"); } set { Set("HomeAddressCountry", value); } }
        public string HomeTelephoneNumber { get { return Get("HomeTelephoneNumber"); } set { Set("HomeTelephoneNumber", value); } }
        public string BusinessAddressStreet { get { return Get("BusinessAddressStreet"); } set { Set("BusinessAddressStreet", value); } }
        public string BusinessAddressCity { get { return Get("BusinessAddressCity"); } set { Set("BusinessAddressCity", value); } }
        public string BusinessAddressState { get { return Get("BusinessAddressState"); } set { Set("BusinessAddressState", value); } }
        public string BusinessAddressPostalCode { get { return Get("BusinessAddressPostalCode"); } set { Set("BusinessAddressPostalCode", value); } }
        public string BusinessAddressCountry { get { return Get("BusinessAddressCountry"); } set { Set("BusinessAddressCountry", value); } }
        public string BusinessTelephoneNumber { get { return Get("BusinessTelephoneNumber"); } set { Set("BusinessTelephoneNumber", value); } }
    }

    /// <summary>
    /// Contact fields a ChooseContactDialog can require; each name is the Contact property it reads.
    /// </summary>
    public enum ContactProperty
    {
        Email1Address,
        MobileTelephoneNumber
    }
}
