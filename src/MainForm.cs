/*
 * Runs a ribbon-driven plain-text editor window and its small dialogs. MainForm keeps the open
 * file's path, a changed flag and a most-recent-first list of files. Every command that would
 * discard text goes through ConfirmChanges, which may save first, and every successful open or
 * save goes through Remember, which resets the flag, the title and the recent list. The find
 * dialog calls back into MainForm.FindNext, which also remembers the text for later Find Next
 * commands. Printing streams the text line by line across pages, and the update check runs on a
 * background worker that hands its results to the window thread with Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Notepad.Properties;
using RibbonLib;
using RibbonLib.Controls;

public sealed partial class MainForm : Form
{
  private IContainer components;
  private KryptonManager kryptonManager;
  private SaveFileDialog saveFileDialog;
  private OpenFileDialog openFileDialog;
  private ToolStripPanel toolStripPanel1;
  private ToolStripPanel toolStripPanel2;
  private ToolStripPanel toolStripPanel3;
  private ToolStripPanel toolStripPanel4;
  private ToolStripContentPanel toolStripContentPanel;
  private Ribbon ribbon;
  private StatusStrip statusStrip;
  private PrintDocument printDocument;
  private PrintDialog printDialog;
  private PageSetupDialog pageSetupDialog;
  private ToolStripStatusLabel statusLabel;
  private ContextMenuStrip contextMenuStrip;
  private ToolStripMenuItem contextMenuItem1;
  private ToolStripSeparator contextSeparator1;
  private ToolStripMenuItem contextMenuItem2;
  private ToolStripMenuItem contextMenuItem3;
  private ToolStripMenuItem contextMenuItem4;
  private ToolStripSeparator contextSeparator2;
  private ToolStripMenuItem contextMenuItem5;
  public EditorTextBox editor;
  private BackgroundWorker backgroundWorker;
  private RibbonApplicationMenu applicationMenu;
  private RibbonButton ribbonButton1;
  private RibbonButton ribbonButton2;
  private RibbonButton ribbonButton3;
  private RibbonButton ribbonButton4;
  private RibbonButton ribbonButton5;
  private RibbonButton ribbonButton6;
  private RibbonButton ribbonButton7;
  private RibbonButton ribbonButton8;
  private RibbonButton ribbonButton9;
  private RibbonRecentItems recentItems;
  private RibbonButton ribbonButton10;
  private RibbonButton ribbonButton11;
  private RibbonButton ribbonButton12;
  private RibbonFontControl fontControl;
  private RibbonButton ribbonButton13;
  private RibbonButton ribbonButton14;
  private RibbonButton ribbonButton15;
  private RibbonButton ribbonButton16;
  private RibbonButton ribbonButton17;
  private RibbonButton ribbonButton18;
  private RibbonCheckBox ribbonCheckBox1;
  private RibbonCheckBox ribbonCheckBox2;
  private RibbonButton ribbonButton19;
  private RibbonButton ribbonButton20;
  private RibbonQuickAccessToolbar quickAccessToolbar;
  /// <summary>
  /// Created fresh in BeginPrint and read on by each PrintPage call, so every page continues where
  /// the previous one stopped.
  /// </summary>
  private StringReader stringReader;
  /// <summary>
  /// Most recent first, each path once; the ribbon gallery is given this list after each change,
  /// and its selected index is read back against it.
  /// </summary>
  private List<RecentItemsPropertySet> recentItemsList;
  /// <summary>
  /// Set by every text change, including text set by OpenFile and Cipher; cleared by Remember and
  /// by New.
  /// </summary>
  private bool hasChanges;
  /// <summary>
  /// Empty until FindNext runs with non-empty text, and Find Next treats empty as "no search yet".
  /// </summary>
  private string searchText = string.Empty;
  /// <summary>
  /// Empty means the document has never been saved, which makes Save fall back to Save As and the
  /// title read Untitled.
  /// </summary>
  private string filePath = string.Empty;

  public MainForm()
  {
    InitializeComponent();
    // A saved Minimized state also takes this branch, so the window reopens at its saved normal
    // size rather than minimized.
    if (Settings.Default.FormState != FormWindowState.Maximized)
    {
      Size = Settings.Default.NewSize;
      StartPosition = FormStartPosition.Manual;
      Location = Settings.Default.NotepadLocation;
    }
    else
    {
      WindowState = Settings.Default.FormState;
    }
    InitializeEditor();
  }

  /// <summary>
  /// Same window setup as the parameterless constructor, then loads the given file; if reading
  /// fails, OpenFile shows the error.
  /// </summary>
  public MainForm(string fileName)
  {
    InitializeComponent();
    if (Settings.Default.FormState != FormWindowState.Maximized)
    {
      Size = Settings.Default.NewSize;
      StartPosition = FormStartPosition.Manual;
      Location = Settings.Default.NotepadLocation;
    }
    else
    {
      WindowState = Settings.Default.FormState;
    }
    InitializeEditor();
    filePath = fileName;
    OpenFile(filePath);
  }

  /// <summary>
  /// Disposes the designer's component container along with the form.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  private delegate void VersionHandler(Version latestVersion, Version installedVersion);

  private delegate void CallbackHandler();

  /// <summary>
  /// Copies the editor's starting font and word-wrap into the ribbon controls so they show the real
  /// state, then sets the title and status position once, since no editor event has fired yet.
  /// </summary>
  private void InitializeEditor()
  {
    recentItemsList = new List<RecentItemsPropertySet>();
    fontControl.FamilyName = editor.Font.Name;
    fontControl.Size = (decimal)editor.Font.SizeInPoints;
    fontControl.Bold = editor.Font.Bold;
    fontControl.Italic = editor.Font.Italic;
    fontControl.Underline = editor.Font.Underline;
    fontControl.Strikethrough = editor.Font.Strikeout;
    ribbonCheckBox1.BooleanValue = editor.WordWrap;
    ribbonCheckBox2.BooleanValue = true;
    UpdateTitle();
    editor_CaretMoved(editor, EventArgs.Empty);
  }

  /// <summary>
  /// Shows the file's text, read in the encoding detected from its bytes; a file that can't be read is reported and
  /// the editor keeps its text.
  /// </summary>
  private void OpenFile(string fileName)
  {
    try
    {
      using (StreamReader reader = EncodingDetector.OpenTextFile(fileName))
      {
        editor.Text = reader.ReadToEnd();
      }
    }
    catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
    {
      KryptonMessageBox.Show(exception.Message, "Notepad", MessageBoxButtons.OK, MessageBoxIcon.Error);
      return;
    }
    // Setting editor.Text raised TextChanged and marked the document as changed, so Remember has
    // to run after it to clear that flag.
    Remember(fileName);
  }

  private void Remember(string fileName)
  {
    filePath = fileName;
    hasChanges = false;
    UpdateTitle();
    // Removing the path first keeps each path once: reopening a.txt from [b.txt, a.txt] gives
    // [a.txt, b.txt].
    recentItemsList.RemoveAll(item => item.Label == fileName);
    recentItemsList.Insert(0, new RecentItemsPropertySet { Label = fileName });
    recentItems.RecentItems = recentItemsList;
  }

  private string DocumentName()
  {
    // For C:\docs\notes.txt this gives notes.txt, and the title becomes "notes.txt - Notepad".
    return filePath.Length == 0 ? "Untitled" : Path.GetFileName(filePath);
  }

  private void UpdateTitle()
  {
    Text = DocumentName() + " - Notepad";
  }

  /// <summary>
  /// With unsaved changes, asks whether to save them; false when the command should stop.
  /// </summary>
  private bool ConfirmChanges()
  {
    if (!hasChanges)
    {
      return true;
    }
    DialogResult answer = KryptonMessageBox.Show("Do you want to save changes to " + Text + "?", "Notepad",
      MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
    // Yes continues only if the save finished, so cancelling the Save As dialog stops the command
    // too; Cancel or closing the box returns false.
    return answer == DialogResult.No || (answer == DialogResult.Yes && Save());
  }

  private bool Save()
  {
    return filePath.Length == 0 ? SaveAs() : WriteFile(filePath);
  }

  private bool SaveAs()
  {
    // A cancelled dialog short-circuits before WriteFile and returns false.
    return saveFileDialog.ShowDialog(this) == DialogResult.OK && WriteFile(saveFileDialog.FileName);
  }

  private bool WriteFile(string fileName)
  {
    // The encoding is chosen by EncodingDetector from the text being written; Remember then makes
    // this path the current file and the first recent item.
    File.WriteAllText(fileName, editor.Text, EncodingDetector.DetectOutboundEncodingWithFallback(editor.Text));
    Remember(fileName);
    return true;
  }

  /// <summary>
  /// The path is cleared along with the text so the next Save asks for a name; hasChanges is reset
  /// after Clear because clearing the text raises TextChanged.
  /// </summary>
  private void ribbonButton1_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    if (ConfirmChanges())
    {
      editor.Clear();
      filePath = string.Empty;
      hasChanges = false;
      UpdateTitle();
    }
  }

  private void ribbonButton2_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    // Confirmation comes first, so a refused or cancelled save never shows the open dialog.
    if (ConfirmChanges() && openFileDialog.ShowDialog(this) == DialogResult.OK)
    {
      OpenFile(openFileDialog.FileName);
    }
  }

  private void ribbonButton3_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    Save();
  }

  private void ribbonButton4_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    SaveAs();
  }

  private void ribbonButton9_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    Close();
  }

  private void recentItems_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    if (ConfirmChanges())
    {
      // SelectedIndex counts into the list handed to the ribbon, which is recentItemsList in the
      // same order.
      OpenFile(recentItemsList[recentItems.SelectedIndex].Label);
    }
  }

  private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
  {
    // Cancelling the close keeps the window and skips saving the settings.
    if (!ConfirmChanges())
    {
      e.Cancel = true;
      return;
    }
    Settings.Default.FormState = WindowState;
    // Size and location are stored only in the Normal state, so the saved bounds are those of the
    // normal window.
    if (WindowState == FormWindowState.Normal)
    {
      Settings.Default.NewSize = Size;
      Settings.Default.NotepadLocation = Location;
    }
    Settings.Default.Save();
  }

  private void editor_TextChanged(object sender, EventArgs e)
  {
    // Runs for every change, so text set by code also marks the document as changed until Remember
    // or New clears it; the status line is refreshed too, since typing moves the caret.
    hasChanges = true;
    editor_CaretMoved(sender, e);
  }

  private void editor_CaretMoved(object sender, EventArgs e)
  {
    string text = editor.Text;
    int caret = editor.SelectionStart;
    int line = 1;
    int lineStart = 0;
    for (int index = text.IndexOf('\n', 0, caret); index >= 0; index = text.IndexOf('\n', index + 1, caret - index - 1))
    {
      line++;
      lineStart = index + 1;
    }
    statusLabel.Text = string.Format("Ln {0}, Col {1}", line, caret - lineStart + 1);
  }

  private void ribbonButton10_ExecuteEvent(object sender, EventArgs e)
  {
    editor.Paste();
  }

  private void ribbonButton11_ExecuteEvent(object sender, EventArgs e)
  {
    editor.Cut();
  }

  private void ribbonButton12_ExecuteEvent(object sender, EventArgs e)
  {
    editor.Copy();
  }

  private void ribbonButton13_ExecuteEvent(object sender, EventArgs e)
  {
    editor.Undo();
  }

  private void ribbonButton14_ExecuteEvent(object sender, EventArgs e)
  {
    editor.SelectAll();
  }

  private void ribbonButton15_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    // Replaces the selection, or inserts at the caret when nothing is selected, using the current
    // culture's default date and time format.
    editor.SelectedText = DateTime.Now.ToString();
  }

  private void fontControl_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    // Builds the style from the four toggles; with Bold and Underline on, it is Bold | Underline.
    FontStyle style = (fontControl.Bold ? FontStyle.Bold : 0) | (fontControl.Italic ? FontStyle.Italic : 0)
      | (fontControl.Underline ? FontStyle.Underline : 0) | (fontControl.Strikethrough ? FontStyle.Strikeout : 0);
    // A new Font is created because a Font's size and style can't be changed in place.
    editor.Font = new Font(fontControl.FamilyName, (float)fontControl.Size, style);
  }

  private void ribbonCheckBox1_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    editor.WordWrap = ribbonCheckBox1.BooleanValue;
    // Horizontal scrolling is needed only when lines aren't wrapped.
    editor.ScrollBars = editor.WordWrap ? ScrollBars.Vertical : ScrollBars.Both;
  }

  private void ribbonCheckBox2_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    statusStrip.Visible = ribbonCheckBox2.BooleanValue;
  }

  private void ribbonButton16_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    // Shown modeless, so editing can go on while the find box stays open.
    new OptionsDialog(this).Show(this);
  }

  private void ribbonButton17_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    // With no earlier search, Find Next opens the same dialog as ribbonButton16; otherwise it
    // repeats the last text case-insensitively and without wrapping.
    if (searchText.Length == 0)
    {
      ribbonButton16_ExecuteEvent(sender, e);
    }
    else
    {
      FindNext(searchText, false, false);
    }
  }

  /// <summary>
  /// Selects the next match of text after the selection, from the top again when wrapping, and keeps the text for
  /// Find Next; says so when there is none.
  /// </summary>
  internal void FindNext(string text, bool matchCase, bool wrapAround)
  {
    if (string.IsNullOrEmpty(text))
    {
      return;
    }
    searchText = text;
    StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
    // Starts after the current selection, so a repeated call moves past the match just selected.
    // In "a-a" with the first "a" selected (start 0, length 1), the search starts at 1 and finds
    // 2.
    int index = editor.Text.IndexOf(text, editor.SelectionStart + editor.SelectionLength, comparison);
    if (index < 0 && wrapAround)
    {
      // Wrapping searches the whole text from index 0, so the match found may be the one already
      // selected.
      index = editor.Text.IndexOf(text, comparison);
    }
    if (index < 0)
    {
      KryptonMessageBox.Show("Cannot find \"" + text + "\"", "Notepad", MessageBoxButtons.OK,
        MessageBoxIcon.Information);
      return;
    }
    editor.Select(index, text.Length);
    editor.ScrollToCaret();
  }

  private void ribbonButton18_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    new FindReplaceForm(this).Show(this);
  }

  private void ribbonButton5_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    if (printDialog.ShowDialog(this) == DialogResult.OK)
    {
      printDocument.DocumentName = DocumentName();
      // Print raises BeginPrint, then PrintPage once per page until HasMorePages is false.
      printDocument.Print();
    }
  }

  private void ribbonButton6_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    pageSetupDialog.ShowDialog(this);
  }

  private void printDocument_BeginPrint(object sender, PrintEventArgs e)
  {
    // A new reader for each print job, so every job starts at the first line.
    stringReader = new StringReader(editor.Text);
  }

  /// <summary>
  /// Draws as many lines as fit inside the margins, and asks for another page while lines remain.
  /// </summary>
  private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
  {
    // A line is drawn only if it ends above the bottom margin.
    float lineHeight = editor.Font.GetHeight(e.Graphics);
    float y = e.MarginBounds.Top;
    string line;
    // The space test comes first, so no line is taken from the reader when it can't fit; that line
    // then starts the next page.
    while (y + lineHeight <= e.MarginBounds.Bottom && (line = stringReader.ReadLine()) != null)
    {
      e.Graphics.DrawString(line, editor.Font, Brushes.Black, e.MarginBounds.Left, y, StringFormat.GenericTypographic);
      y += lineHeight;
    }
    // Peek returns -1 only once the reader has reached the end of the text, so the page holding
    // the last line ends the job.
    e.HasMorePages = stringReader.Peek() != -1;
  }

  private void ribbonButton7_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    // Cipher passes the text first and the password second to the chosen StringCipher method.
    Cipher(StringCipher.Encrypt);
  }

  private void ribbonButton8_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    Cipher(StringCipher.Decrypt);
  }

  /// <summary>
  /// Asks for a password and turns the text with it; a wrong password or a text that isn't encrypted is reported
  /// and the text stays.
  /// </summary>
  private void Cipher(Func<string, string, string> cipher)
  {
    using (PasswordDialog dialog = new PasswordDialog())
    {
      if (dialog.ShowDialog(this) != DialogResult.OK)
      {
        return;
      }
      try
      {
        // Replacing the text raises TextChanged, so the result counts as an unsaved change.
        editor.Text = cipher(editor.Text, dialog.GetPassword());
      }
      catch (Exception exception) when (exception is FormatException || exception is CryptographicException)
      {
        KryptonMessageBox.Show(exception.Message, "Notepad", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
  }

  private void ribbonButton19_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    // RunWorkerAsync throws while the worker is busy, so a second click during a check is ignored.
    if (!backgroundWorker.IsBusy)
    {
      backgroundWorker.RunWorkerAsync();
    }
  }

  /// <summary>
  /// Reads the latest version from the update feed and answers on the window's thread.
  /// </summary>
  private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
  {
    // The version of the running assembly is compared with the one read from the feed.
    Version installedVersion = typeof(MainForm).Assembly.GetName().Version;
    Version latestVersion;
    try
    {
      using (WebClient client = new WebClient())
      {
        latestVersion = new Version(client.DownloadString(Settings.Default.UpdateUrl).Trim());
      }
    }
    catch (Exception exception) when (exception is WebException || exception is ArgumentException
      || exception is FormatException || exception is OverflowException)
    {
      // DoWork runs off the window thread, so each message box is shown through Invoke; the caught
      // types cover a failed download and a body that Version can't parse.
      Invoke(new CallbackHandler(delegate
      {
        KryptonMessageBox.Show("The update feed could not be read: " + exception.Message, "Notepad",
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }));
      return;
    }
    if (latestVersion > installedVersion)
    {
      Invoke(new VersionHandler(ShowUpdate), latestVersion, installedVersion);
    }
    else
    {
      Invoke(new CallbackHandler(delegate
      {
        KryptonMessageBox.Show("Version " + installedVersion + " is current.", "Notepad", MessageBoxButtons.OK,
          MessageBoxIcon.Information);
      }));
    }
  }

  /// <summary>
  /// Runs on the window thread through Invoke and shows the two versions in a modal dialog.
  /// </summary>
  private void ShowUpdate(Version latestVersion, Version installedVersion)
  {
    using (UpdateDialog dialog = new UpdateDialog(latestVersion, installedVersion))
    {
      dialog.ShowDialog(this);
    }
  }

  private void ribbonButton20_ExecuteEvent(object sender, ExecuteEventArgs e)
  {
    using (AboutDialog dialog = new AboutDialog())
    {
      dialog.ShowDialog(this);
    }
  }
}

internal sealed partial class AboutDialog : Form
{
  private IContainer components;
  private TableLayoutPanel tableLayoutPanel;
  private PictureBox logoPictureBox;
  private KryptonLabel versionLabel;
  private KryptonLabel copyrightLabel;
  private KryptonButton okButton;
  private KryptonLinkLabel companyLinkLabel;
  private KryptonRichTextBox descriptionTextBox;
  private KryptonLinkLabel productLinkLabel;

  /// <summary>
  /// Fills the labels from the assembly's metadata; the two resource strings are format patterns
  /// that take the title and the version.
  /// </summary>
  public AboutDialog()
  {
    InitializeComponent();
    Text = string.Format(StringResources.GetString(44033213), AssemblyTitle());
    productLinkLabel.Text = AssemblyProduct();
    versionLabel.Text = string.Format(StringResources.GetString(44033197), AssemblyVersion());
    copyrightLabel.Text = AssemblyCopyright();
    companyLinkLabel.Text = AssemblyCompany();
    descriptionTextBox.Text = AssemblyDescription();
  }

  private static string AssemblyTitle()
  {
    return AssemblyAttribute<AssemblyTitleAttribute>(attribute => attribute.Title);
  }

  private static string AssemblyProduct()
  {
    return AssemblyAttribute<AssemblyProductAttribute>(attribute => attribute.Product);
  }

  private static string AssemblyVersion()
  {
    // Uses the assembly name's version rather than an attribute.
    return typeof(AboutDialog).Assembly.GetName().Version.ToString();
  }

  private static string AssemblyCopyright()
  {
    return AssemblyAttribute<AssemblyCopyrightAttribute>(attribute => attribute.Copyright);
  }

  private static string AssemblyCompany()
  {
    return AssemblyAttribute<AssemblyCompanyAttribute>(attribute => attribute.Company);
  }

  private static string AssemblyDescription()
  {
    return AssemblyAttribute<AssemblyDescriptionAttribute>(attribute => attribute.Description);
  }

  /// <summary>
  /// A missing attribute gives an empty string, so its label stays blank.
  /// </summary>
  private static string AssemblyAttribute<T>(Func<T, string> value) where T : Attribute
  {
    T attribute = typeof(AboutDialog).Assembly.GetCustomAttribute<T>();
    return attribute == null ? string.Empty : value(attribute);
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }
}

public sealed partial class OptionsDialog : Form
{
  private MainForm mainForm;
  private IContainer components;
  private KryptonLabel kryptonLabel1;
  private KryptonTextBox kryptonTextBox1;
  private KryptonButton kryptonButton1;
  private KryptonCheckBox kryptonCheckBox1;
  private KryptonButton kryptonButton2;
  private KryptonCheckBox kryptonCheckBox2;

  /// <summary>
  /// Places the dialog near the top-left of the desktop and shows the search box in the editor's
  /// font family at 8 points.
  /// </summary>
  public OptionsDialog(MainForm main)
  {
    InitializeComponent();
    SetDesktopLocation(1, 1);
    mainForm = main;
    kryptonTextBox1.StateCommon.Content.Font = new Font(main.editor.Font.FontFamily, 8.0f);
  }

  private void kryptonButton1_Click(object sender, EventArgs e)
  {
    // FindNext selects the match in the main window and remembers the text for the main window's
    // Find Next.
    mainForm.FindNext(kryptonTextBox1.Text, kryptonCheckBox1.Checked, kryptonCheckBox2.Checked);
  }

  private void kryptonButton2_Click(object sender, EventArgs e)
  {
    Close();
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }
}

/// <summary>
/// The main editor: a TextBox whose reported selection length never runs past the end of the text.
/// </summary>
public sealed class EditorTextBox : TextBox
{
  public EditorTextBox()
  {
  }

  protected override void OnMouseDown(MouseEventArgs e)
  {
    base.OnMouseDown(e);
  }

  protected override void OnMouseUp(MouseEventArgs e)
  {
    base.OnMouseUp(e);
  }

  /// <summary>
  /// Ends at the end of the text at most: Mono's TextBox counts past it after SelectAll, and the searches start there.
  /// </summary>
  public override int SelectionLength
  {
    // With 10 characters, a start of 4 and a base length of 12, this gives 6.
    get { return Math.Min(base.SelectionLength, TextLength - SelectionStart); }
    set { base.SelectionLength = value; }
  }
}

/// <summary>
/// Asks for the password twice and keeps the trimmed value only when both entries are filled in and
/// equal.
/// </summary>
public sealed class PasswordDialog : Form
{
  private string password;
  private IContainer components;
  private KryptonLabel kryptonLabel1;
  private KryptonLabel kryptonLabel2;
  private KryptonTextBox kryptonTextBox1;
  private KryptonLabel kryptonLabel3;
  private KryptonTextBox kryptonTextBox2;
  private KryptonButton kryptonButton1;
  private KryptonButton kryptonButton2;
  private ErrorProvider errorProvider;

  public PasswordDialog()
  {
    InitializeComponent();
  }

  /// <summary>
  /// Null until OK has passed every check.
  /// </summary>
  public string GetPassword()
  {
    return password;
  }

  private void kryptonButton1_Click(
    object sender,
    EventArgs e
  )
  {
    if (string.IsNullOrEmpty(kryptonTextBox1.Text.Trim()))
    {
      errorProvider.SetError(
        kryptonTextBox1,
        StringResources.GetString(44033878)
      );
      return;
    }

    // Each check clears the error on the box it just passed, so only the first failing box shows
    // an error.
    errorProvider.SetError(
      kryptonTextBox1,
      string.Empty
    );
    if (string.IsNullOrEmpty(kryptonTextBox2.Text.Trim()))
    {
      errorProvider.SetError(
        kryptonTextBox2,
        StringResources.GetString(44033910)
      );
      return;
    }

    errorProvider.SetError(
      kryptonTextBox2,
      string.Empty
    );
    // Trimmed entries are compared, so "  pass" and "pass" match.
    if (kryptonTextBox1.Text.Trim() !=
      kryptonTextBox2.Text.Trim()
    )
    {
      errorProvider.SetError(
        kryptonTextBox2,
        StringResources.GetString(44033934)
      );
      return;
    }

    errorProvider.SetError(
      kryptonTextBox2,
      string.Empty
    );
    password = kryptonTextBox2.Text.Trim();
    // Setting DialogResult closes the modal dialog with OK; a failing check returns before this
    // and leaves the dialog open.
    DialogResult = DialogResult.OK;
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  /// <summary>
  /// The OK button has no DialogResult of its own, so only its click handler can close with OK,
  /// while the Cancel button closes through its DialogResult and CancelButton.
  /// </summary>
  private void InitializeComponent()
  {
    components = new Container();
    kryptonLabel1 = new KryptonLabel();
    kryptonLabel2 = new KryptonLabel();
    kryptonTextBox1 = new KryptonTextBox();
    kryptonLabel3 = new KryptonLabel();
    kryptonTextBox2 = new KryptonTextBox();
    kryptonButton1 = new KryptonButton();
    kryptonButton2 = new KryptonButton();
    errorProvider = new ErrorProvider(components);
    ((ISupportInitialize)errorProvider).BeginInit();
    SuspendLayout();
    kryptonLabel1.Location = new Point(68, 12);
    kryptonLabel1.Name = StringResources.GetString(44033654);
    kryptonLabel1.Size = new Size(244, 20);
    kryptonLabel1.TabIndex = 0;
    kryptonLabel1.Values.Text = StringResources.GetString(44034002);
    kryptonLabel2.Location = new Point(40, 38);
    kryptonLabel2.Name = StringResources.GetString(44034019);
    kryptonLabel2.Size = new Size(70, 20);
    kryptonLabel2.TabIndex = 1;
    kryptonLabel2.Values.ExtraText = StringResources.GetString(44034071);
    kryptonLabel2.Values.Text = StringResources.GetString(44034063);
    kryptonTextBox1.Location = new Point(116, 38);
    kryptonTextBox1.Name = StringResources.GetString(44034110);
    kryptonTextBox1.PasswordChar = '●';
    kryptonTextBox1.Size = new Size(224, 20);
    kryptonTextBox1.TabIndex = 2;
    kryptonTextBox1.UseSystemPasswordChar = true;
    kryptonLabel3.Location = new Point(48, 64);
    kryptonLabel3.Name = StringResources.GetString(44034080);
    kryptonLabel3.Size = new Size(62, 20);
    kryptonLabel3.TabIndex = 3;
    kryptonLabel3.Values.ExtraText = StringResources.GetString(44034071);
    kryptonLabel3.Values.Text = StringResources.GetString(44034132);
    kryptonTextBox2.Location = new Point(116, 64);
    kryptonTextBox2.Name = StringResources.GetString(44034114);
    kryptonTextBox2.PasswordChar = '●';
    kryptonTextBox2.Size = new Size(224, 20);
    kryptonTextBox2.TabIndex = 4;
    kryptonTextBox2.UseSystemPasswordChar = true;
    kryptonButton1.Location = new Point(154, 96);
    kryptonButton1.Name = StringResources.GetString(44034155);
    kryptonButton1.Size = new Size(90, 25);
    kryptonButton1.TabIndex = 5;
    kryptonButton1.Values.Text = StringResources.GetString(44033381);
    kryptonButton1.Click +=
      new EventHandler(kryptonButton1_Click);
    kryptonButton2.DialogResult = DialogResult.Cancel;
    kryptonButton2.Location = new Point(250, 96);
    kryptonButton2.Name = StringResources.GetString(44034151);
    kryptonButton2.Size = new Size(90, 25);
    kryptonButton2.TabIndex = 6;
    kryptonButton2.Values.Text = StringResources.GetString(44033760);
    errorProvider.ContainerControl = this;
    AcceptButton = kryptonButton1;
    AutoScaleDimensions = new SizeF(6f, 13f);
    AutoScaleMode = AutoScaleMode.Font;
    BackColor = Color.White;
    CancelButton = kryptonButton2;
    ClientSize = new Size(381, 133);
    Controls.Add(kryptonButton2);
    Controls.Add(kryptonButton1);
    Controls.Add(kryptonTextBox2);
    Controls.Add(kryptonLabel3);
    Controls.Add(kryptonTextBox1);
    Controls.Add(kryptonLabel2);
    Controls.Add(kryptonLabel1);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = StringResources.GetString(44034199);
    ShowIcon = false;
    ShowInTaskbar = false;
    StartPosition = FormStartPosition.CenterParent;
    Text = StringResources.GetString(44034236);
    ((ISupportInitialize)errorProvider).EndInit();
    ResumeLayout(false);
    PerformLayout();
  }
}

public sealed class UpdateDialog : Form
{
  private IContainer components;
  private PictureBox pictureBox1;
  private KryptonLabel kryptonLabel1;
  private KryptonLabel kryptonLabel2;
  private KryptonLabel kryptonLabel5;
  private KryptonButton kryptonButton1;
  private KryptonButton kryptonButton2;
  private KryptonLabel kryptonLabel6;
  private KryptonLabel kryptonLabel7;

  public UpdateDialog()
  {
    InitializeComponent();
  }

  /// <summary>
  /// Puts the installed and latest versions into the two value labels.
  /// </summary>
  public UpdateDialog(
    Version latestVersion,
    Version installedVersion
  )
  {
    InitializeComponent();
    kryptonLabel6.Text = installedVersion.ToString();
    kryptonLabel7.Text = latestVersion.ToString();
  }

  private void kryptonButton2_Click(
    object sender,
    EventArgs e
  )
  {
    DialogResult = DialogResult.No;
  }

  private void kryptonButton1_Click(
    object sender,
    EventArgs e
  )
  {
    // Opens the resource string through the shell, then closes the dialog with Yes.
    Process.Start(StringResources.GetString(44033278));
    DialogResult = DialogResult.Yes;
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  /// <summary>
  /// Neither button has a DialogResult of its own; both set it from their click handlers, which
  /// also closes the modal dialog.
  /// </summary>
  private void InitializeComponent()
  {
    pictureBox1 = new PictureBox();
    kryptonLabel1 = new KryptonLabel();
    kryptonLabel2 = new KryptonLabel();
    kryptonLabel5 = new KryptonLabel();
    kryptonButton1 = new KryptonButton();
    kryptonButton2 = new KryptonButton();
    kryptonLabel6 = new KryptonLabel();
    kryptonLabel7 = new KryptonLabel();
    ((ISupportInitialize)pictureBox1)
      .BeginInit();
    SuspendLayout();
    pictureBox1.Image = ImageResources.GetUpdateImage();
    pictureBox1.Location = new Point(12, 12);
    pictureBox1.Name = StringResources.GetString(44034221);
    pictureBox1.Size = new Size(92, 72);
    pictureBox1.SizeMode =
      PictureBoxSizeMode.Zoom;
    pictureBox1.TabIndex = 0;
    pictureBox1.TabStop = false;
    kryptonLabel1.Location = new Point(110, 64);
    kryptonLabel1.Name = StringResources.GetString(44033654);
    kryptonLabel1.Size = new Size(104, 20);
    kryptonLabel1.TabIndex = 1;
    kryptonLabel1.Values.ExtraText = StringResources.GetString(44034071);
    kryptonLabel1.Values.Text = StringResources.GetString(44034271);
    kryptonLabel2.Location = new Point(119, 38);
    kryptonLabel2.Name = StringResources.GetString(44034019);
    kryptonLabel2.Size = new Size(95, 20);
    kryptonLabel2.TabIndex = 2;
    kryptonLabel2.Values.ExtraText = StringResources.GetString(44034071);
    kryptonLabel2.Values.Text = StringResources.GetString(44034245);
    kryptonLabel5.Location = new Point(12, 102);
    kryptonLabel5.Name = StringResources.GetString(44034080);
    kryptonLabel5.Size = new Size(418, 20);
    kryptonLabel5.TabIndex = 3;
    kryptonLabel5.Values.Text =
      StringResources.GetString(44034282);
    kryptonButton1.Location = new Point(241, 138);
    kryptonButton1.Name = StringResources.GetString(44034343);
    kryptonButton1.Size = new Size(90, 25);
    kryptonButton1.TabIndex = 4;
    kryptonButton1.Values.Text = StringResources.GetString(44034388);
    kryptonButton1.Click +=
      new EventHandler(kryptonButton1_Click);
    kryptonButton2.Location = new Point(337, 138);
    kryptonButton2.Name = StringResources.GetString(44034382);
    kryptonButton2.Size = new Size(90, 25);
    kryptonButton2.TabIndex = 5;
    kryptonButton2.Values.Text = StringResources.GetString(44034426);
    kryptonButton2.Click +=
      new EventHandler(kryptonButton2_Click);
    kryptonLabel6.Location = new Point(220, 38);
    kryptonLabel6.Name = StringResources.GetString(44034419);
    kryptonLabel6.Size = new Size(16, 20);
    kryptonLabel6.TabIndex = 6;
    kryptonLabel6.Values.Text = StringResources.GetString(44034458);
    kryptonLabel7.Location = new Point(220, 64);
    kryptonLabel7.Name = StringResources.GetString(44034450);
    kryptonLabel7.Size = new Size(16, 20);
    kryptonLabel7.TabIndex = 7;
    kryptonLabel7.Values.Text = StringResources.GetString(44034458);
    AutoScaleDimensions = new SizeF(6f, 13f);
    AutoScaleMode = AutoScaleMode.Font;
    BackColor = Color.White;
    ClientSize = new Size(439, 177);
    Controls.Add(kryptonLabel7);
    Controls.Add(kryptonLabel6);
    Controls.Add(kryptonButton2);
    Controls.Add(kryptonButton1);
    Controls.Add(kryptonLabel5);
    Controls.Add(kryptonLabel2);
    Controls.Add(kryptonLabel1);
    Controls.Add(pictureBox1);
    Font = new Font(StringResources.GetString(44032028), 8.25f,
      FontStyle.Regular, GraphicsUnit.Point, 0);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    Name = StringResources.GetString(44034490);
    ShowIcon = false;
    ShowInTaskbar = false;
    StartPosition = FormStartPosition.CenterParent;
    Text = StringResources.GetString(44034475);
    ((ISupportInitialize)pictureBox1)
      .EndInit();
    ResumeLayout(false);
    PerformLayout();
  }
}
