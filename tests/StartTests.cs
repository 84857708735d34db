/*
 * Checks how the main window starts: its default controls, a file given to the constructor, and
 * the bounds and state kept in the application settings. The settings test saves by closing a
 * window, then reloads Settings.Default before building the next one, so the new window reads what
 * was stored.
 */
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Notepad.Properties;
using Xunit;

public class StartTests
{
  [Fact]
  public void StartsWithTheRibbonAnEmptyEditorAndTheStatusStrip()
  {
    using (MainForm form = Ui.Show(new MainForm()))
    {
      Assert.NotNull(Ui.Item(form, "New"));
      Assert.NotNull(Ui.Item(form, "About..."));
      Assert.Equal(string.Empty, form.editor.Text);
      StatusStrip status = Ui.Find<StatusStrip>(form);
      Assert.True(status.Visible);
      // The caret starts at the first line and column, one-based.
      Assert.Equal("Ln 1, Col 1", status.Items[0].Text);
    }
  }

  [Theory]
  [InlineData("utf-8", "Voilà le café, жена и дети.")]
  [InlineData("windows-1252", "Les élèves étudient la géographie. Müller führt über die Straße.")]
  [InlineData("utf-16", "Unicode: é ж")]
  public void StartsWithAFileDecodedInItsEncoding(string encoding, string text)
  {
    string path = Path.GetTempFileName();
    Encoding fileEncoding = Encoding.GetEncoding(encoding);
    File.WriteAllBytes(path, Concat(fileEncoding.GetPreamble(), fileEncoding.GetBytes(text)));
    using (MainForm form = Ui.Show(new MainForm(path)))
    {
      Assert.Equal(text, form.editor.Text);
      Assert.Equal(Path.GetFileName(path) + " - Notepad", form.Text);
    }
  }

  [Fact]
  public void StartsWhereTheWindowWasClosed()
  {
    MainForm form = Ui.Show(new MainForm());
    form.Bounds = new Rectangle(130, 140, 700, 500);
    // Closing is expected to store the bounds; Reload re-reads them from storage.
    form.Close();
    Settings.Default.Reload();
    using (form = Ui.Show(new MainForm()))
    {
      Assert.Equal(new Rectangle(130, 140, 700, 500), form.Bounds);
    }
    // Mono reads a shown window's state back from the window manager, so a maximized close is set in the settings.
    Settings.Default.FormState = FormWindowState.Maximized;
    Settings.Default.Save();
    Settings.Default.Reload();
    // The form is never shown, so WindowState is whatever the constructor took from the settings.
    using (form = new MainForm())
    {
      Assert.Equal(FormWindowState.Maximized, form.WindowState);
    }
    // Reset restores the default settings so later tests start from an ordinary window.
    Settings.Default.Reset();
  }

  private static byte[] Concat(byte[] first, byte[] second)
  {
    byte[] both = new byte[first.Length + second.Length];
    first.CopyTo(both, 0);
    second.CopyTo(both, first.Length);
    return both;
  }
}
