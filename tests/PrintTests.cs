/*
 * Prints through the main window by accepting the print dialog, then inspects the PDF that appears
 * in a PDF folder under the personal folder. The pdfinfo and pdftotext tools are run through Run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

public class PrintTests
{
  private static string Run(string program, string arguments)
  {
    // Output can only be redirected with shell execution off; reading it to the end before
    // WaitForExit keeps a full pipe from stalling the child.
    ProcessStartInfo start = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
    using (Process process = Process.Start(start))
    {
      string output = process.StandardOutput.ReadToEnd();
      process.WaitForExit();
      return output;
    }
  }

  [Fact]
  public void PrintsPageAfterPageToThePdfPrinter()
  {
    string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PDF");
    // Taken a second early so that a PDF stamped in the same second still passes the later-than
    // test.
    DateTime before = DateTime.Now.AddSeconds(-1);
    using (MainForm form = Ui.Show(new MainForm()))
    {
      // 150 lines are meant to overflow one page.
      form.editor.Text = string.Join("\r\n", Enumerable.Range(1, 150).Select(line => "Line " + line.ToString("000")));
      Ui.Modal(() => Ui.Click(form, "Print..."), Ui.Answer("OK"));
    }
    string pdf = null;
    // The wait lasts up to 60 seconds, until a new PDF exists and pdfinfo can report its pages; a
    // half-written file fails that check.
    Assert.True(Ui.Until(() => (pdf = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf")
      .FirstOrDefault(file => File.GetLastWriteTime(file) > before) : null) != null
      && Run("pdfinfo", pdf).Contains("Pages:"), 60));
    // Substring(6) drops the label, and int.Parse allows the padding spaces.
    Assert.True(int.Parse(Run("pdfinfo", pdf).Split('\n').Single(line => line.StartsWith("Pages:")).Substring(6)) > 1);
    // The trailing "-" sends the text to standard output.
    string text = Run("pdftotext", pdf + " -");
    Assert.Contains("Line 001", text);
    Assert.Contains("Line 150", text);
  }
}
