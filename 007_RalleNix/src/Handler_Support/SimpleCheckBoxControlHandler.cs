/*
 * Plain check box list handler: its constructor sets separators, filled focus, near alignment, the
 * normal font and a 20-pixel item size before any drawing. It loads its on and off images once and
 * toggles the current item on action.
 */
using System.Drawing;
using System.Windows.Forms;

using RalleNix.Miscellaneous;

namespace RalleNix.Handler_Support {
	public class SimpleCheckBoxControlHandler : BaseControlListHandler {
		public SimpleCheckBoxControlHandler() {
			DrawSeparator = true;
			RenderFocusAs = RenderFocusType.Fill;
			AlignItems = StringAlignment.Near;
			Font = Constants.FontNormal;
			ItemSize = 20;
		}

		/// <summary>
		/// Each image is loaded only if missing; the method succeeds only when both exist.
		/// </summary>
		protected override bool OnLoadImages() {
			if (ImageOn == null) {
				ImageOn = Utility.LoadImage("ExpressResources.Shared.check_on.png");
			}
			if (ImageOff == null) {
				ImageOff = Utility.LoadImage("ExpressResources.Shared.check_off.png");
			}
			return ImageOn != null && ImageOff != null;
		}

		protected override bool OnAction() {
			// Flips the checked state of the item at the current index.
			SetItemChecked(_Index, !IsChecked(_Index));
			return true;
		}

	} // class SimpleCheckBoxControlHandler
} // namespace RalleNix.Handler_Support
