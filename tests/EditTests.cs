/*
 * Tests the editing commands from the ribbon and the context menu, the font control, word wrap,
 * the status bar, find and replace. After each step it asserts the editor's text, selection and
 * font.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class EditTests
{
  /// <summary>
  /// Labels are compared with their ampersand mnemonic markers removed, so 'Match &amp;case' is
  /// found as 'Match case'.
  /// </summary>
  private static void Check(Control parent, string label, bool value)
  {
    Ui.Find<CheckBox>(parent, box => box.Text.Replace("&", "") == label).Checked = value;
  }

  [Fact]
  public void CutsPastesCopiesUndoesAndInsertsTheTime()
  {
    using (MainForm form = Ui.Show(new MainForm()))
    {
      ToolStripItemCollection menu = form.editor.ContextMenuStrip.Items;
      form.editor.Text = "one two";
      // Cutting 'one ' leaves 'two' with the caret at 3, so pasting gives 'twoone '. Copying 'two'
      // and pasting it at the end, index 7, gives 'twoone two'.
      form.editor.Select(0, 4);
      Ui.Click(form, "Cut");
      form.editor.Select(3, 0);
      Ui.Click(form, "Paste");
      Assert.Equal("twoone ", form.editor.Text);
      form.editor.Select(0, 3);
      menu.Cast<ToolStripItem>().Single(item => item.Text == "Copy").PerformClick();
      form.editor.Select(7, 0);
      menu.Cast<ToolStripItem>().Single(item => item.Text == "Paste").PerformClick();
      Assert.Equal("twoone two", form.editor.Text);
      // Undo reverts only the last paste.
      Ui.Click(form, "Undo");
      Assert.Equal("twoone ", form.editor.Text);
      // With all text selected, Time/Date replaces it, leaving only a parsable time.
      menu.Cast<ToolStripItem>().Single(item => item.Text == "Select All").PerformClick();
      Ui.Click(form, "Time/Date");
      Assert.True(DateTime.Now - DateTime.Parse(form.editor.Text) < TimeSpan.FromMinutes(1));
    }
  }

  [Fact]
  public void SetsTheEditorsFontFromTheFontControl()
  {
    using (MainForm form = Ui.Show(new MainForm()))
    {
      Ui.Modal(() => Ui.Click(form, "Font..."), dialog =>
      {
        foreach (string choice in new[] { "DejaVu Sans", "Bold", "14" })
        {
          Ui.Find<ListBox>(dialog, list => list.Items.Contains(choice)).SelectedItem = choice;
        }
        Ui.Press(dialog, "OK");
      });
      Assert.Equal("DejaVu Sans", form.editor.Font.Name);
      Assert.Equal(14f, form.editor.Font.SizeInPoints);
      Assert.True(form.editor.Font.Bold);
    }
  }

  [Fact]
  public void TogglesWordWrapAndTheStatusBarWhichShowsTheCaret()
  {
    using (MainForm form = Ui.Show(new MainForm()))
    {
      StatusStrip status = Ui.Find<StatusStrip>(form);
      Ui.Click(form, "Word Wrap");
      Assert.True(form.editor.WordWrap);
      // Wrapping keeps only the vertical scroll bar, and unwrapping restores both.
      Assert.Equal(ScrollBars.Vertical, form.editor.ScrollBars);
      Ui.Click(form, "Word Wrap");
      Assert.Equal(ScrollBars.Both, form.editor.ScrollBars);
      Ui.Click(form, "Status Bar");
      Assert.False(status.Visible);
      Ui.Click(form, "Status Bar");
      Assert.True(status.Visible);
      form.editor.AppendText("one\r\ntwo\r\nthree");
      // The caret ends after the five characters of 'three' on the third line, and columns count
      // from 1, so the status shows column 6.
      Assert.Equal("Ln 3, Col 6", status.Items[0].Text);
    }
  }

  [Fact]
  public void FindsMatchesAndFindsNext()
  {
    using (MainForm form = Ui.Show(new MainForm()))
    {
      form.editor.Text = "a cat\nand a Cat";
      Ui.Click(form, "Find...");
      OptionsDialog find = form.OwnedForms.OfType<OptionsDialog>().Single();
      Ui.Find<TextBox>(find).Text = "cat";
      Ui.Press(find, "Find Next");
      // The first 'cat' starts at index 2.
      Assert.Equal(2, form.editor.SelectionStart);
      Ui.Click(form, "Find Next");
      // 'a cat' plus its newline takes indexes 0 to 5, so 'Cat' in 'and a Cat' starts at 12; the
      // default search ignores case.
      Assert.Equal(12, form.editor.SelectionStart);
      Check(find, "Match case", true);
      Ui.Find<TextBox>(find).Text = "CAT";
      form.editor.Select(0, 0);
      // With case matched, 'CAT' is not found: the message names the search text and nothing stays
      // selected.
      Assert.Contains("CAT", Ui.Modal(() => Ui.Press(find, "Find Next"), Ui.Answer("OK")));
      Assert.Equal(0, form.editor.SelectionLength);
      Check(find, "Match case", false);
      Check(find, "Wrap around", true);
      Ui.Click(form, "Select All");
      Ui.Press(find, "Find Next");
      Assert.Equal(2, form.editor.SelectionStart);
      Assert.Equal(3, form.editor.SelectionLength);
    }
  }

  [Fact]
  public void ReplacesAllPlainOrByPatternAndReplacesTheSelectedMatch()
  {
    using (MainForm form = Ui.Show(new MainForm()))
    {
      form.editor.Text = "a.b axb A.B c1 C2";
      Ui.Click(form, "Replace...");
      FindReplaceForm replace = form.OwnedForms.OfType<FindReplaceForm>().Single();
      TextBox replaceWith = Ui.Find<TextBox>(replace, box => box.Name == "txtReplaceWith");
      replaceWith.Text = "#";
      TextBox searchFor = Ui.Find<TextBox>(replace, box => box.Name == "txtSearchFor");
      searchFor.Text = "a.b";
      Ui.Press(replace, "Replace All");
      // Without the pattern option the dot is literal, so 'axb' stays while 'a.b' and 'A.B' are
      // replaced, case ignored.
      Assert.Equal("# axb # c1 C2", form.editor.Text);
      searchFor.Text = "c[0-9]+";
      Check(replace, "Regular Expression", true);
      Check(replace, "Match Case", true);
      Ui.Press(replace, "Replace All");
      // With case matched only 'c1' fits; once case is ignored, 'C2' is replaced too.
      Assert.Equal("# axb # # C2", form.editor.Text);
      Check(replace, "Match Case", false);
      Ui.Press(replace, "Replace All");
      Assert.Equal("# axb # # #", form.editor.Text);
      form.editor.Text = "cat cat cat";
      Check(replace, "Regular Expression", false);
      searchFor.Text = "cat";
      Ui.Press(replace, "Find");
      Ui.Press(replace, "Replace");
      // Replace swaps the selected match at 0 and then selects the next 'cat', which now starts at
      // 2.
      Assert.Equal("# cat cat", form.editor.Text);
      Assert.Equal(2, form.editor.SelectionStart);
      Assert.Equal(3, form.editor.SelectionLength);
      form.editor.Text = "c1 c2";
      Check(replace, "Regular Expression", true);
      searchFor.Text = "c(";
      foreach (string button in new[] { "Find", "Replace All" })
      {
        // The unbalanced pattern 'c(' raises a message for both buttons and leaves the text
        // unchanged.
        Assert.NotNull(Ui.Modal(() => Ui.Press(replace, button), Ui.Answer("OK")));
      }
      Assert.Equal("c1 c2", form.editor.Text);
      searchFor.Text = "c([0-9])";
      Ui.Press(replace, "Find");
      Ui.Press(replace, "Replace");
      Assert.Equal("# c2", form.editor.Text);
      replaceWith.Text = "<$1>";
      Ui.Press(replace, "Replace All");
      // The replacement's $1 takes the captured digit, so 'c2' becomes '<2>'.
      Assert.Equal("# <2>", form.editor.Text);
    }
  }
}
