/*
 * Starts the program by turning on visual styles, then showing the main dialog until the user
 * closes it.
 */
using System;
using System.Windows.Forms;

namespace CS_Sequence_Tool
{
    internal static class Program
    {
        /// <summary>
        /// Starts the dialog.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // This has to run before any control is created, so it comes before the dialog is
            // built.
            Application.EnableVisualStyles();
            Application.Run(new MainDialog());
        }
    }
}
