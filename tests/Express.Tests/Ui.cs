using System.Threading;
using System.Windows.Forms;

namespace Express.Tests
{
    /// <summary>What the screen tests share: letting the message loop run, as the device would between keys.</summary>
    static class Ui
    {
        public static void Pump()
        {
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
