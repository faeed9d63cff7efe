/*
 * Builds a display name for a Pocket Outlook contact, preferring the last name, then the company,
 * then the first name.
 */
using System;
using System.Text;
using Microsoft.WindowsMobile.PocketOutlook;

namespace RalleNix.Data
{
    public class OutlookContact
    {
        public static string GetName(Contact contact)
        {
            // Last name Doe with first name Jane gives "Doe, Jane". With no last name, company
            // Parts Shop and first name Jane give "Parts Shop (Jane)". Only Jane gives "Jane", and
            // all empty gives an empty string. Length is read on each name, so none of them may be
            // null.
            if (contact.LastName.Length > 0)
            {
                StringBuilder sb = new StringBuilder(contact.LastName);

                if (contact.FirstName.Length > 0)
                {
                    sb.Append(", ");
                    sb.Append(contact.FirstName);
                }

                return sb.ToString();
            }
            else if (contact.CompanyName.Length > 0)
            {
                StringBuilder sb = new StringBuilder(contact.CompanyName);

                if (contact.FirstName.Length > 0)
                {
                    sb.Append(" (");
                    sb.Append(contact.FirstName);
                    sb.Append(")");
                }

                return sb.ToString();
            }
            else if (contact.FirstName.Length > 0)
            {
                return contact.FirstName;
            }

            return String.Empty;
        }
    }
}
