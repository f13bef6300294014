/*
 * Starts the Windows Forms message loop on one STA thread around the main XIP Tools dialog.
 */
using System;
using System.Windows.Forms;

namespace XIPTools
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainDlg());
        }
    }
}
