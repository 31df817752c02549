/*
 * Entry point: runs MainForm in a Windows Forms message loop until that form closes.
 */
using System;
using Cysaren.TreeSize.GUI;
using System.Windows.Forms;

namespace Cysaren.TreeSize
{
    static class Program
    {
        [MTAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }

    }
}
