// Stand-in for OpenNETCF.Windows.Forms.IMessageFilter (OpenNETCF Smart Device Framework): the message
// filter interface that PageOne's HelpFilter and UpgradeFilter implement, on Windows CE messages.
using Microsoft.WindowsCE.Forms;

namespace OpenNETCF.Windows.Forms
{
    public interface IMessageFilter
    {
        bool PreFilterMessage(ref Message m);
    }
}
