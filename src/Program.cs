/*
 * Starts the Windows Forms application on an STA thread with visual styles on, running MainForm
 * until it closes.
 */
using System;
using System.Windows.Forms;

namespace aFrameEdit
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
