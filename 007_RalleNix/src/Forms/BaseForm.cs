using System;
using System.Windows.Forms;
using System.Collections.Generic;
using RalleNix.Controls;
using RalleNix.Data;
using RalleNix.Interfaces;
using RalleNix.Miscellaneous;

namespace RalleNix.Forms
{
    public class BaseForm : Form
    {
        protected string HelpURL = "pageone.htm";

        public BaseForm()
        {
            forms.Add( this );
            this.Closed += new EventHandler(BaseForm_Closed);
            this.HelpRequested += new HelpEventHandler(BaseForm_HelpRequested);
        }

        private void BaseForm_HelpRequested(object sender, HelpEventArgs e)
        {
            Utility.ShowHelp(HelpURL);
        }

		private string OwnerText = string.Empty;

		public override string Text
		{
			get { return base.Text; }
			set 
			{
				if ( this.Owner != null )
				{
					// Only the first owner title seen is kept, so repeated Text changes still
					// restore the owner's original title on close.
					if ( this.OwnerText == string.Empty )
						this.OwnerText = this.Owner.Text;

					this.Owner.Text = value;

					Form owner = this.Owner;

					this.Owner = null; // You have to set the owner to null or the set below will throw an Exception

					base.Text = value;

					this.Owner = owner;
				}
				else
					base.Text = value;
			}
		}

		/// <summary>
		/// Shared by every BaseForm; each constructor adds itself and each close removes it, so the
		/// list holds only forms still open.
		/// </summary>
		private static List<BaseForm> forms = new List<BaseForm>();

		private void BaseForm_Closed(object sender, System.EventArgs e)
		{
			if ( forms.Contains( this ) )
				forms.Remove( this );

			// Puts back the owner title captured in the Text setter; skipped when the Text setter
			// never ran with an owner.
			if ( this.Owner != null && this.OwnerText != string.Empty )
				this.Owner.Text = this.OwnerText;
		}
        
        /// <summary>
        /// This method closes the form.
        /// </summary>
        public virtual void CloseEx()
		{
            this.Close();
		}

        /// <summary>
        /// Starting with the last form in the list, it will call the CloseEx method.
        /// </summary>
        public void CloseAllForms()
        {
            // Walks backwards because each CloseEx removes the form from the list, which would
            // shift later indexes in a forward loop.
            for ( int ctr = forms.Count - 1; ctr >= 0; ctr-- )
            {
                forms[ ctr ].CloseEx();
                // Lets each close finish before the next one starts.
                Application.DoEvents();
            }
        }
	}
}
