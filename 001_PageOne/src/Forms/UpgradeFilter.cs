/*
 * Handles a private upgrade message by asking the main form to upgrade, and closes that form when
 * HandleUpgrade reports true.
 */
using Microsoft.WindowsCE.Forms;
using OpenNETCF.Windows.Forms;

namespace PageOne.Forms
{
  class UpgradeFilter : IMessageFilter
  {
    const int POM_OPEN_UPGRADE = 0x401;

    #region IMessageFilter Members

    public bool PreFilterMessage(ref Message m)
    {
      switch (m.Msg)
      {
        case POM_OPEN_UPGRADE:
          if (MainForm.Instance.HandleUpgrade())
          {
            MainForm.Instance.Close();
          }
          
          // The message is consumed either way.
          return true;
      }
      return false;
    }

    #endregion
  }
}
