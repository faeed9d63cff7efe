/*
 * Radio button list handler: it loads its selected and unselected images once and keeps exactly
 * one item selected through SetItemChecked.
 */
using System.Windows.Forms;

using RalleNix.Miscellaneous;

namespace RalleNix.Handler_Support {
	public class RadioButtonControlHandler : BaseControlListHandler {
		public RadioButtonControlHandler() {
			_ImageYOffset = 4;
		}

		protected override bool OnLoadImages() {
			if (ImageOn == null) {
				ImageOn = Utility.LoadImage("ExpressResources.Shared.radio-sel");
			}
			if (ImageOff == null) {
				ImageOff = Utility.LoadImage("ExpressResources.Shared.radio-unsel");
			}
			// Succeeds only when both images are loaded.
			return ImageOn != null && ImageOff != null;
		}

		protected override bool OnAction() {
			// An action always selects the current item and never clears it.
			SetItemChecked(_Index, true);
			return true;
		}

		/// <summary>
		/// Selects only ndx and clears the rest: with 3 items and ndx 1, the states become false,
		/// true, false. An out-of-range ndx clears every item, and false does nothing.
		/// </summary>
		public override void SetItemChecked(int ndx, bool bChecked) {
			if (bChecked) {
				for (int c=0; c<Items.Count; c++) {
					if (c == ndx) {
						Items[c].selected = true;
					}
					else {
						Items[c].selected = false;
					}
				}
			}
		}
	} // class RadioButtonControlHandler
} // namespace RalleNix.Handler_Support
