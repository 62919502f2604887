using System;
using System.Windows.Forms;

namespace Harmonogram4
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Form1());
        }
    }
}
