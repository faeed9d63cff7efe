// Stand-in for Microsoft.WindowsMobile.Forms.ChooseContactDialog: the device's contact picker.
// A plain WinForms dialog listing the contacts of the stand-in store (contacts.txt, see
// PocketOutlook.Contacts.cs) that have every required property; only the members the Express code calls.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.WindowsMobile.PocketOutlook;

namespace Microsoft.WindowsMobile.Forms
{
    /// <summary>
    /// ShowDialog reads the contact store once and keeps the contacts whose required properties are
    /// all non-empty. It lists them as "Last, First" (or the company name), with the first required
    /// value in parentheses, and a list index maps straight back into that candidate list. OK or a
    /// double-click with a row selected sets SelectedContact and the first required value; anything
    /// else clears both and returns Cancel.
    /// </summary>
    public class ChooseContactDialog
    {
        public string Title { get; set; }

        public ContactProperty[] RequiredProperties { get; set; }

        /// <summary>
        /// The contact picked, or null when the dialog was cancelled.
        /// </summary>
        public Contact SelectedContact { get; private set; }

        /// <summary>
        /// The value of the first required property of the contact picked (empty when none is required).
        /// </summary>
        public string SelectedPropertyValue { get; private set; }

        public DialogResult ShowDialog()
        {
            List<Contact> candidates = new List<Contact>();
            foreach (Contact c in new OutlookSession().Contacts.Items)
            {
                if (HasRequired(c))
                {
                    candidates.Add(c);
                }
            }

            using (Form form = new Form())
            {
                form.Text = Title;
                ListBox list = new ListBox();
                list.Dock = DockStyle.Fill;
                foreach (Contact c in candidates)
                {
                    list.Items.Add(Describe(c));
                }
                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.Dock = DockStyle.Bottom;
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.Dock = DockStyle.Bottom;
                form.Controls.Add(list);
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                list.DoubleClick += delegate { form.DialogResult = DialogResult.OK; };

                DialogResult result = form.ShowDialog();
                if (result != DialogResult.OK || list.SelectedIndex < 0)
                {
                    SelectedContact = null;
                    SelectedPropertyValue = string.Empty;
                    return DialogResult.Cancel;
                }

                SelectedContact = candidates[list.SelectedIndex];
                SelectedPropertyValue = (RequiredProperties != null && RequiredProperties.Length > 0)
                    ? SelectedContact.GetProperty(RequiredProperties[0])
                    : string.Empty;
                return DialogResult.OK;
            }
        }

        private bool HasRequired(Contact c)
        {
            if (RequiredProperties != null)
            {
                foreach (ContactProperty p in RequiredProperties)
                {
                    if (c.GetProperty(p).Length == 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private string Describe(Contact c)
        {
            string name = (c.LastName + ", " + c.FirstName).Trim(' ', ',');
            if (name.Length == 0)
            {
                name = c.CompanyName;
            }
            if (RequiredProperties != null && RequiredProperties.Length > 0)
            {
                name += " (" + c.GetProperty(RequiredProperties[0]) + ")";
            }
            return name;
        }
    }
}
