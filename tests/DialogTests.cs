/*
 * Tests encryption, the password dialog's checks, the update check and the about box by clicking
 * the main form's commands and answering the dialogs they open. Private fields are read by
 * reflection where a test needs the worker or the error provider, and the update test points the
 * user setting at a temporary file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Notepad.Properties;
using Xunit;

public class DialogTests
{
  /// <summary>
  /// Builds a handler that types one password into every TextBox sharing a parent with the box
  /// Ui.Find returns, so entry and confirmation agree, then calls Ui.Accept.
  /// </summary>
  private static Action<Form> Password(string password)
  {
    return modal =>
    {
      foreach (TextBox box in Ui.Find<TextBox>(modal).Parent.Controls.OfType<TextBox>())
      {
        box.Text = password;
      }
      Ui.Accept(modal);
    };
  }

  [Fact]
  public void EncryptsAndDecryptsTheTextWithAPassword()
  {
    using (MainForm form = Ui.Show(new MainForm()))
    {
      form.editor.Text = "secret text";
      Ui.Modal(() => Ui.Click(form, "Encrypt..."), Password("pw"));
      string encrypted = form.editor.Text;
      // A match needs both the right plaintext and the right password, and plain text given as the
      // ciphertext does not match.
      Assert.True(StringCipher.MatchesEncrypted("secret text", encrypted, "pw"));
      Assert.False(StringCipher.MatchesEncrypted("other text", encrypted, "pw"));
      Assert.False(StringCipher.MatchesEncrypted("secret text", encrypted, "other"));
      Assert.False(StringCipher.MatchesEncrypted("secret text", "secret text", "pw"));
      // A wrong password raises a message and leaves the encrypted text in place.
      Assert.NotNull(Ui.Modal(() => Ui.Click(form, "Decrypt..."), Password("other"), Ui.Answer("OK")));
      Assert.Equal(encrypted, form.editor.Text);
      Ui.Modal(() => Ui.Click(form, "Decrypt..."), Password("pw"));
      Assert.Equal("secret text", form.editor.Text);
      // Decrypting text that is already plain raises a message too and changes nothing.
      Assert.NotNull(Ui.Modal(() => Ui.Click(form, "Decrypt..."), Password("pw"), Ui.Answer("OK")));
      Assert.Equal("secret text", form.editor.Text);
      Assert.Equal(string.Empty, StringCipher.Encrypt(string.Empty, "pw"));
    }
  }

  [Fact]
  public void PasswordDialogStaysOpenUntilBothEntriesAgree()
  {
    List<string> seen = new List<string>();
    using (PasswordDialog dialog = new PasswordDialog())
    {
      ErrorProvider errors = (ErrorProvider)typeof(PasswordDialog)
        .GetField("errorProvider", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
      Ui.Modal(() => dialog.ShowDialog(), modal =>
      {
        TextBox[] boxes = modal.Controls.OfType<TextBox>().OrderBy(box => box.TabIndex).ToArray();
        // Blank entries count as empty, so the first two cases flag the first box. A missing or
        // different confirmation flags the second. ' pw ' and 'pw  ' agree once trimmed, and only
        // that case closes with OK.
        foreach (string[] entries in new[] { new[] { "", "" }, new[] { "  ", "" }, new[] { " pw ", "" }, new[] { " pw ", "px" },
          new[] { " pw ", "pw  " } })
        {
          boxes[0].Text = entries[0];
          boxes[1].Text = entries[1];
          Ui.Accept(modal);
          seen.Add((errors.GetError(boxes[0]).Length > 0 ? "first" : "") + (errors.GetError(boxes[1]).Length > 0 ? "second" : "")
            + " " + modal.DialogResult);
        }
      });
      Assert.Equal(new[] { "first None", "first None", "second None", "second None", " OK" }, seen);
      // The password comes back trimmed.
      Assert.Equal("pw", dialog.GetPassword());
    }
  }

  [Fact]
  public void ChecksTheUpdateFeed()
  {
    string feed = Path.GetTempFileName();
    Settings.Default.UpdateUrl = new Uri(feed).AbsoluteUri;
    string installed = typeof(MainForm).Assembly.GetName().Version.ToString();
    using (MainForm form = Ui.Show(new MainForm()))
    {
      BackgroundWorker worker = (BackgroundWorker)typeof(MainForm)
        .GetField("backgroundWorker", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
      // A feed version above the installed one brings an offer, which the last button by tab order
      // declines.
      File.WriteAllText(feed, "99.1\n");
      string shown = null;
      Ui.Modal(() => Ui.Click(form, "Check for Updates"), modal =>
      {
        modal.Controls.OfType<Button>().OrderBy(button => button.TabIndex).Last().PerformClick();
        shown = Ui.Texts(modal) + modal.DialogResult;
      });
      Assert.Contains("99.1", shown);
      Assert.Contains(installed, shown);
      Assert.EndsWith("No", shown);
      // RunWorkerAsync throws while the worker is busy, so each check waits for the one before it.
      Assert.True(Ui.Until(() => !worker.IsBusy));
      File.WriteAllText(feed, installed);
      Assert.Contains("current", Ui.Modal(() => Ui.Click(form, "Check for Updates"), Ui.Answer("OK")));
      Assert.True(Ui.Until(() => !worker.IsBusy));
      File.Delete(feed);
      Assert.Contains("could not be read", Ui.Modal(() => Ui.Click(form, "Check for Updates"), Ui.Answer("OK")));
    }
    // Reload drops the unsaved temporary feed address.
    Settings.Default.Reload();
  }

  [Fact]
  public void AboutShowsTheAssemblysAttributes()
  {
    using (MainForm form = Ui.Show(new MainForm()))
    {
      string shown = null;
      Ui.Modal(() => Ui.Click(form, "About..."), modal =>
      {
        shown = Ui.Texts(modal);
        Ui.Accept(modal);
      });
      Assert.Contains("Notepad", shown);
      Assert.Contains("Copyright © 2026", shown);
      Assert.Contains("A plain text editor with a ribbon.", shown);
    }
  }
}
