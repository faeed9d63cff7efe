/*
 * Gives subclasses a shared resource manager and looks up resource strings by name through it.
 */
using System.Text;
using Microsoft.Win32;
using System.Windows.Forms;
using Microsoft.WindowsMobile.PocketOutlook;
using System.Reflection;
using System.Resources;

namespace RalleNix.Data
{
    public class BaseStrings
    {
        protected Assembly _resourceAssembly;
        protected ResourceManager _resourceManager;

        protected string GetString(string resName)
        {
            // Gives null for an unknown name, and throws if _resourceManager was never assigned.
            return _resourceManager.GetString(resName);
        }
    }
    }
