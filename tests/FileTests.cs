/*
 * Drives the main window through its ribbon with the Ui helpers to cover saving, opening and
 * discarding text. Each test file gets a fresh GUID name from NewPath. Dialogs are answered by the
 * actions passed to Ui.Modal, and the editor text and window title are read back after each
 * command.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

public class FileTests
{
  private static string NewPath()
  {
    return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
  }

  [Fact]
  public void SavesAsThenSavesInTheChosenEncodingAndStartsNew()
  {
    string path = NewPath();
    using (MainForm form = Ui.Show(new MainForm()))
    {
      form.editor.Text = "plain text";
      // Saving an untitled document opens a file dialog, where Ui.File types the path and presses
      // Save.
      Ui.Modal(() => Ui.Click(form, "Save"), Ui.File(path, "Save"));
      // Plain text is expected as bare ASCII bytes, with no byte order mark.
      Assert.Equal(Encoding.ASCII.GetBytes("plain text"), File.ReadAllBytes(path));
      Assert.Equal(Path.GetFileName(path) + " - Notepad", form.Text);
      form.editor.Text = "café";
      // The document now has a path, so Save opens no dialog and needs no Ui.Modal.
      Ui.Click(form, "Save");
      // café is five UTF-8 bytes (é takes two) plus the three-byte preamble, 8 in all, so the file
      // must be UTF-8 with a BOM.
      Assert.Equal(new UTF8Encoding(true).GetPreamble().Length + 5, File.ReadAllBytes(path).Length);
      Assert.Equal("café", File.ReadAllText(path));
      // Nothing changed since the save, so New must open no dialog: Modal returns null and the
      // Cancel answer goes unused.
      Assert.Null(Ui.Modal(() => Ui.Click(form, "New"), Ui.Answer("Cancel")));
      Assert.Equal(string.Empty, form.editor.Text);
      Assert.Equal("Untitled - Notepad", form.Text);
    }
    // A new window given the path must decode it in the encoding the save chose.
    using (MainForm form = Ui.Show(new MainForm(path)))
    {
      Assert.Equal("café", form.editor.Text);
    }
  }

  [Fact]
  public void OpensFilesAndReopensThemFromTheRecentItems()
  {
    string first = NewPath();
    string second = NewPath();
    File.WriteAllText(first, "first");
    File.WriteAllText(second, "second");
    using (MainForm form = Ui.Show(new MainForm()))
    {
      Ui.Modal(() => Ui.Click(form, "Open..."), Ui.File(first, "Open"));
      Ui.Modal(() => Ui.Click(form, "Open..."), Ui.File(second, "Open"));
      Assert.Equal("second", form.editor.Text);
      ToolStripItemCollection recent = ((ToolStripDropDownButton)Ui.Item(form, "Recent")).DropDownItems;
      // The newest file is listed first.
      Assert.Equal(new[] { second, first }, new[] { recent[0].Text, recent[1].Text });
      recent[1].PerformClick();
      Assert.Equal("first", form.editor.Text);
      File.Delete(second);
      // Reopening first has moved it to the top, so recent[1] now names the deleted file; a
      // message box naming it is expected, and the editor and title stay on first.
      string message = Ui.Modal(() => recent[1].PerformClick(), Ui.Answer("OK"));
      Assert.Contains(Path.GetFileName(second), message);
      Assert.Equal("first", form.editor.Text);
      Assert.Equal(Path.GetFileName(first) + " - Notepad", form.Text);
    }
  }

  [Fact]
  public void AsksBeforeDroppingChanges()
  {
    using (MainForm form = Ui.Show(new MainForm()))
    {
      form.editor.Text = "unsaved";
      // With unsaved text, New must ask: Cancel keeps the text, while No drops it without saving.
      Assert.NotNull(Ui.Modal(() => Ui.Click(form, "New"), Ui.Answer("Cancel")));
      Assert.Equal("unsaved", form.editor.Text);
      Assert.NotNull(Ui.Modal(() => Ui.Click(form, "New"), Ui.Answer("No")));
      Assert.Equal(string.Empty, form.editor.Text);
    }
  }
}
