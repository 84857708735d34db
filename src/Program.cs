using System;
using System.Windows.Forms;

internal static class Program
{
  /// <summary>
  /// Starts the editor, opening the file named on the command line if there is one.
  /// </summary>
  [STAThread]
  private static void Main(string[] args)
  {
    Application.EnableVisualStyles();
    Application.SetCompatibleTextRenderingDefault(false);
    Application.Run(args.Length > 0 ? new MainForm(args[0]) : new MainForm());
  }
}
