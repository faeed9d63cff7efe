/*
 * Check box list handler: it loads its checked and unchecked images once, and on action toggles
 * the item at the current index.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;

using Microsoft.WindowsCE.Forms;
using RalleNix.Miscellaneous;

namespace RalleNix.Handler_Support {
	public class CheckBoxControlHandler : BaseControlListHandler {
		public CheckBoxControlHandler() {
		}

		protected override bool OnLoadImages() {
			// Each image is loaded only if missing; the method reports success only when both are
			// present.
			if (ImageOn == null) {
				ImageOn = Utility.LoadImage("ExpressResources.Shared.check-sel.png");
			}
			if (ImageOff == null) {
				ImageOff = Utility.LoadImage("ExpressResources.Shared.check-unsel.png");
			}
			return ImageOn != null && ImageOff != null;
		}

		protected override bool OnAction() {
			// Flips the current item's checked state.
			SetItemChecked(_Index, !IsChecked(_Index));
			return true;
		}

	} // class CheckBoxControlHandler
} // namespace RalleNix.Handler_Support
