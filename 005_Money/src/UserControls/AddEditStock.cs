/*
 * A user control for entering one or more stock symbols, used either to add new stock items or to
 * replace an existing one. The constructor builds a rendered form with one required symbol field.
 * The EditItem setter switches the titles and pre-fills that field. Validate must run before Save:
 * it parses the field into the public Symbols list, and Save reads that list to add one StockItem
 * per symbol to the shared MoneySettings.Instance.Items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using RalleNix;
using RalleNix.Controls.DataEntry;
using RalleNix.Data;

namespace Money.UserControls
{
	public partial class AddEditStock : UserControl
	{
		#region Fields (4) 
		
		protected RenderedStatic rsTitle = new RenderedStatic(Money.Data.Strings.NewSymbol, new StringFormat(StringFormatFlags.NoWrap), true, Color.Blue);
        protected RenderedField rfSymbol = new RenderedField(RenderedBase.FieldType.typeEdit, "symbol",
            string.Empty, 0, Money.Data.Strings.Symbol + ":");
		protected StockItem _editItem;
		/// <summary>
		/// Filled by Validate and read by Save; it holds upper-cased symbols with no empty entries.
		/// </summary>
		public List<string> Symbols = new List<string>();
		
		#endregion Fields 

		#region Constructors (2) 

		/// <summary>
		/// Chains with null, so the control starts in new-symbol mode with an empty field.
		/// </summary>
		public AddEditStock() : this(null)
		{
		}

		public AddEditStock(StockItem editItem)
		{
			InitializeComponent();

            // disable caching
            rcEditStock.CacheEnabled = false;

            titleBar.Title = Money.Data.Strings.NewSymbol;
            rfSymbol.Required = true;

            rcEditStock.AddHalfLine();
            rcEditStock.AddField(rfSymbol);

            // Set last because the setter writes to titleBar and rfSymbol, which must already be
            // created and added to the form.
            EditItem = editItem;
		}

		#endregion Constructors 

		#region Properties (1) 

        /// <summary>
        /// If you would like to edit a stock item, set EditItem to that item.
        /// </summary>
        public StockItem EditItem
        {
            set
            {
                _editItem = value;

                if (_editItem != null)
                {
                    rsTitle.StrText = Data.Strings.EditSymbol;
                    rfSymbol.StrFieldValue = _editItem.Symbol;
                    titleBar.Title = Data.Strings.EditSymbol;
                }
                else
                {
                    rsTitle.StrText = Data.Strings.NewSymbol;
                    rfSymbol.StrFieldValue = string.Empty;
                    titleBar.Title = Data.Strings.NewSymbol;
                }
            }
        }

		#endregion Properties 

		#region Methods (2) 

		/// <summary>
		/// Save the stock items.
		/// </summary>
		public void Save()
		{
            if (_editItem != null)
            {
                // Removing the edited item makes the save a replacement: editing one item and
                // entering "aapl,msft" leaves two new items in its place.
                MoneySettings.Instance.Items.Remove(_editItem);
                // Cleared so later saves only add items and remove nothing.
                _editItem = null;
            }

            foreach (string symbol in Symbols)
            {
                MoneySettings.Instance.Items.Add(new StockItem(symbol));
            }

            rfSymbol.StrFieldValue = string.Empty;
            rcEditStock.Invalidate();
            rcEditStock.Update();
		}

		/// <summary>
		/// Validate entry
		/// </summary>
		/// <returns>True in case entry is valid</returns>
		public bool Validate(bool bCheckExisting)
		{
            // Commits any pending edit so StrFieldValue holds the text the user typed.
            rcEditStock.EndEditMode();

            char[] separator = { ',' };
            Symbols.Clear();
            // Example: " aapl, ,msft" becomes "aapl,,msft", splits into "aapl", "" and "msft", and
            // yields AAPL and MSFT.
            string strSymbol = rfSymbol.StrFieldValue.Replace(" ", "");
            foreach (string symbol in strSymbol.Split(separator))
            {
                if (symbol != string.Empty)
                {
                    Symbols.Add(symbol.ToUpper());
                }
            }

            if (Symbols.Count == 0)
            {
                MessageBox.Show(Data.Strings.SymbolCannotBeEmpty);
                return false;
            }

            // When false, symbols already held in the settings are accepted.
            if (bCheckExisting)
            {
                StringBuilder strExisting = new StringBuilder(" (");
                bool bExisting = false;
                for (int i = 0; i < Symbols.Count; i++)
                {
                    if (MoneySettings.Instance.StockItemExists(Symbols[i]))
                    {
                        if (bExisting)
                        {
                            strExisting.Append(", ");
                        }
                        strExisting.Append(Symbols[i]);

                        bExisting = true;
                    }
                }

                if (bExisting)
                {
                    string strError = Data.Strings.SymbolAlreadySelected;
                    // The parenthesised list is appended only when several symbols were entered;
                    // entering AAPL,MSFT with MSFT present shows the message followed by "
                    // (MSFT)".
                    if (Symbols.Count > 1)
                    {
                        strExisting.Append(")");
                        strError += strExisting.ToString();
                    }

                    MessageBox.Show(strError);
                    return false;
                }
            }

            return true;
		}

		#endregion Methods 
	}
}
