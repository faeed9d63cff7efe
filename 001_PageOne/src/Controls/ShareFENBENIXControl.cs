/*
 * Lays out a RenderedControl form: a numeric phone field with a Contacts button beside it, a half
 * line, a name field, a blank line and a static note. When that button is clicked, it fills the
 * phone field from the device's contact picker.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.WindowsMobile.Forms;
using Microsoft.WindowsMobile.PocketOutlook;

using RalleNix.Controls;
using RalleNix.Controls.DataEntry;
using RalleNix.Miscellaneous;

namespace PageOne.Controls
{
	/// <summary>
	/// The Share screen's entry panel: the recipient's phone number (first row, typed or picked
	/// from the contacts), the sender's name and the data rates note. ShareForm reads the two
	/// fields and sends the invitation.
	/// </summary>
	public class ShareFENBENIXControl : System.Windows.Forms.UserControl
	{
		public RenderedControl rfData;

		public RenderedField rfPhoneNumber = new RenderedField(RenderedField.FieldType.typeEdit, "phone",
			string.Empty, -1, PageOne.Data.Strings.PhoneNumberLabel);
		public RenderedField rfFrom = new RenderedField(RenderedField.FieldType.typeEdit, "from",
			string.Empty, -1, PageOne.Data.Strings.FromLabel);
		private RenderedButton rbContacts = new RenderedButton("contacts", PageOne.Data.Strings.ContactsEllipsis,
			80, RenderedButton.ButtonAlignment.Right, 0);

		public ShareFENBENIXControl()
		{
			// InitializeComponent has to run first, because it creates rfData, which every later
			// call uses.
			InitializeComponent();

			rfPhoneNumber.Numeric = true;
			rfData.AddField(rfPhoneNumber);
			rfData.AddButton(rbContacts);
			rfData.AddHalfLine();
			rfData.AddField(rfFrom);
			rfData.AddBlankLine();
			rfData.AddStatic(new RenderedStatic(PageOne.Data.Strings.DataRatesApply, null, false, true, Color.Black));

			rfData.CustomFormButtonClicked += new CustomFormButtonClicked(rfData_CustomFormButtonClicked);
		}

		/// <summary>
		/// Contacts...: the number of the contact picked goes into the phone number field.
		/// </summary>
		private void rfData_CustomFormButtonClicked(object sender, CustomFormEventArgs e)
		{
			// This handler gets every custom button of the form; only rbContacts is acted on.
			if (e.Item != rbContacts)
			{
				return;
			}

			rfData.EndEditMode();

			ChooseContactDialog dlg = new ChooseContactDialog();
			dlg.Title = PageOne.Data.Strings.SelectContact;
			// Only contacts that have a mobile number are offered, so SelectedPropertyValue is
			// that number.
			dlg.RequiredProperties = new ContactProperty[] { ContactProperty.MobileTelephoneNumber };

			if (dlg.ShowDialog() == DialogResult.OK && dlg.SelectedContact != null)
			{
				rfPhoneNumber.StrFieldValue = Utility.FormatPhoneNumberRaw(dlg.SelectedPropertyValue);
				rfData.Invalidate();
			}

			// The owning form is activated again after the dialog closes, whether or not a contact
			// was picked.
			Form parent = FindForm();
			if (parent != null)
			{
				parent.Activate();
			}
		}

		private void InitializeComponent()
		{
			this.rfData = new RenderedControl();
			this.SuspendLayout();
			// 
			// rfData
			// 
			this.rfData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rfData.Location = new System.Drawing.Point(0, 0);
			this.rfData.Name = "rfData";
			this.rfData.Size = new System.Drawing.Size(240, 294);
			this.rfData.TabIndex = 0;
			// 
			// ShareFENBENIXControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.rfData);
			this.Name = "ShareFENBENIXControl";
			this.Size = new System.Drawing.Size(240, 294);
			this.ResumeLayout(false);
		}
	}
}
