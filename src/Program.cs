using System;
using System.Threading;
using System.Windows.Forms;

namespace ReitaisaiCheckTool
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Mono takes a desktop session as not interactive and ends the program on an error in
            // an event handler. This shows the error dialog instead, as .NET does.
            Application.ThreadException += (object sender, ThreadExceptionEventArgs e) =>
            {
                if (new ThreadExceptionDialog(e.Exception).ShowDialog() == DialogResult.Abort)
                {
                    Application.Exit();
                }
            };
            Application.Run(new MainForm());
        }
    }
}
