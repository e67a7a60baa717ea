/*
 * Runs a new القرآنالكريم window's message loop on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace quran
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new القرآنالكريم());
        }
    }
}
