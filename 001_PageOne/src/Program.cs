/*
 * Starts the program by running MainForm's message loop until it closes.
 */
using System;
using System.Windows.Forms;

namespace PageOne
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new PageOne.Forms.MainForm());
        }
    }
}
