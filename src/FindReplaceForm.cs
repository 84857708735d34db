/*
 * Runs find, replace and replace-all over the main form's editor text. Every search is done with a
 * .NET Regex: in literal mode the search text is escaped first, and Match Case decides whether
 * IgnoreCase is used. Find Next starts after the current selection and selects the match it finds.
 * Replace swaps the selection only when it matches the search, then calls Find Next. Replace All
 * rewrites the whole editor text in one pass.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

/// <summary>
/// Finds and replaces text in the main form's editor.
/// </summary>
public sealed class FindReplaceForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Owner form whose editor holds the text that all three actions read and change; set once in
    /// the constructor.
    /// </summary>
    private MainForm m_main;
    private ComponentFactory.Krypton.Toolkit.KryptonLabel label1;
    private System.ComponentModel.IContainer components;
    private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtSearchFor;
    private ComponentFactory.Krypton.Toolkit.KryptonButton btnFindNext;
    private ComponentFactory.Krypton.Toolkit.KryptonLabel label2;
    private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtReplaceWith;
    private ComponentFactory.Krypton.Toolkit.KryptonButton btnReplace;
    private ComponentFactory.Krypton.Toolkit.KryptonButton btnReplaceAll;
    private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
    private ComponentFactory.Krypton.Toolkit.KryptonCheckBox chkRegex;
    private ComponentFactory.Krypton.Toolkit.KryptonCheckBox chkMatchCase;

    /// <summary>
    /// Initializes a new instance of the <see cref="FindReplaceForm"/> class.
    /// </summary>
    /// <param name="main">Main parent form.</param>
    public FindReplaceForm(MainForm main)
    {
        // Required for designer support.
        InitializeComponent();

        // Dialog Location
        this.SetDesktopLocation(1, 1);

        // Assign Parent Form.
        m_main = main;

        // Setting Font
        Font fnt = new Font(m_main.editor.Font.FontFamily, 8);
        // Both boxes use the editor's font family at 8 points, so pasted search text looks the
        // same as it does in the editor.
        txtSearchFor.StateCommon.Content.Font = fnt;
        txtReplaceWith.StateCommon.Content.Font = fnt;
    }

    /// <summary>
    /// Finds the next match.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event data.</param>
    private void btnFindNext_Click(object sender, EventArgs e)
    {
        if (String.IsNullOrEmpty(txtSearchFor.Text))
            return;
        // A null result means the pattern was malformed and the error has already been shown.
        Regex regex = SearchRegex();
        if (regex == null)
            return;
        // Select Next.
        int start = m_main.editor.SelectionStart + m_main.editor.SelectionLength;
        // Searching from the end of the selection keeps the current match from being found again.
        Match m = regex.Match(m_main.editor.Text, start);
        // An empty match at the start point would select the same empty spot on every click, so
        // the search moves on to the next match instead.
        if (m.Success && m.Length == 0 && m.Index == start)
            m = m.NextMatch();
        if (m.Success)
        {
            m_main.editor.Select(m.Index, m.Length);
            m_main.editor.ScrollToCaret();
        }
        else
            ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show("No Matches Found", "Notepad7", MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    /// <summary>
    /// Replaces the searched for text.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event data.</param>
    private void btnReplace_Click(object sender, EventArgs e)
    {
        // In literal mode the selection counts as a match when it equals the search text, ignoring
        // case.
        bool matches = string.Compare(txtSearchFor.Text, m_main.editor.SelectedText, true) == 0;
        if (chkRegex.Checked)
        {
            try
            {
                // In regex mode the match counts only if it starts at the selection and has the
                // same length. For example, a selection at 10 with length 3 needs a match at index
                // 10 of length 3.
                Match m = new Regex(txtSearchFor.Text.Replace("\r\n", "\n"), chkMatchCase.Checked ? RegexOptions.None : RegexOptions.IgnoreCase)
                    .Match(m_main.editor.Text, m_main.editor.SelectionStart);
                // A malformed pattern keeps the literal result; the Find Next call below then
                // shows the pattern error.
                matches = m.Success && m.Index == m_main.editor.SelectionStart && m.Length == m_main.editor.SelectionLength;
            }
            catch (ArgumentException)
            {
                // The search below reports the pattern.
            }
        }
        if (m_main.editor.SelectedText.Length > 0 && matches)
        {
            m_main.editor.SelectedText = txtReplaceWith.Text;
        }
        // Moves on to the next match, so repeated clicks replace matches one at a time.
        btnFindNext_Click(null, null);
    }

    /// <summary>
    /// Replaces all matches with the replacement text.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event data.</param>
    private void btnReplaceAll_Click(object sender, EventArgs e)
    {
        if (String.IsNullOrEmpty(txtSearchFor.Text))
            return;
        // In literal mode each "$" in the replacement is doubled, so "$1" is inserted as the text
        // "$1" and not as a group reference.
        Regex regex = SearchRegex();
        if (regex == null)
            return;
        // Replace All
        m_main.editor.Text = regex.Replace(m_main.editor.Text, (chkRegex.Checked) ? txtReplaceWith.Text : txtReplaceWith.Text.Replace("$", "$$"));
    }

    /// <summary>
    /// Builds the regex for the searched for text; a malformed pattern is reported and gives null.
    /// </summary>
    private Regex SearchRegex()
    {
        // CRLF pairs in the search text become single LF characters before the pattern is built.
        string searchText = txtSearchFor.Text.Replace("\r\n", "\n");
        // Escaping makes "a.b" become "a\.b", so the dot matches only a dot.
        string toSearchFor = (chkRegex.Checked) ? searchText : Regex.Escape(searchText);
        try
        {
            if (chkMatchCase.Checked)
                return new Regex(toSearchFor);
            else
                return new Regex(toSearchFor, RegexOptions.IgnoreCase);
        }
        catch (ArgumentException ex)
        {
            // Regex throws ArgumentException for a malformed pattern; the message is shown here
            // and callers stop on null.
            ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(ex.Message, "Notepad7", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return null;
        }
    }

    /// <summary>
    /// Cancels any search and closes the form.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event data.</param>
    private void btnCancel_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
            if (components != null)
                components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.label1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
        this.txtSearchFor = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
        this.btnFindNext = new ComponentFactory.Krypton.Toolkit.KryptonButton();
        this.label2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
        this.txtReplaceWith = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
        this.btnReplace = new ComponentFactory.Krypton.Toolkit.KryptonButton();
        this.btnReplaceAll = new ComponentFactory.Krypton.Toolkit.KryptonButton();
        this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
        this.chkRegex = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
        this.chkMatchCase = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
        this.SuspendLayout();
        // 
        // label1
        // 
        this.label1.Location = new System.Drawing.Point(12, 12);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(70, 20);
        this.label1.TabIndex = 0;
        this.label1.Values.Text = "Search For:";
        // 
        // txtSearchFor
        // 
        this.txtSearchFor.Location = new System.Drawing.Point(104, 12);
        this.txtSearchFor.Name = "txtSearchFor";
        this.txtSearchFor.Size = new System.Drawing.Size(182, 20);
        this.txtSearchFor.TabIndex = 1;
        // 
        // btnFindNext
        // 
        this.btnFindNext.AutoSize = true;
        this.btnFindNext.Location = new System.Drawing.Point(295, 9);
        this.btnFindNext.Name = "btnFindNext";
        this.btnFindNext.Size = new System.Drawing.Size(90, 25);
        this.btnFindNext.TabIndex = 4;
        this.btnFindNext.Values.Text = "&Find";
        this.btnFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
        // 
        // label2
        // 
        this.label2.Location = new System.Drawing.Point(12, 44);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(86, 20);
        this.label2.TabIndex = 3;
        this.label2.Values.Text = "Replace With:";
        // 
        // txtReplaceWith
        // 
        this.txtReplaceWith.Location = new System.Drawing.Point(104, 44);
        this.txtReplaceWith.Name = "txtReplaceWith";
        this.txtReplaceWith.Size = new System.Drawing.Size(182, 20);
        this.txtReplaceWith.TabIndex = 2;
        // 
        // btnReplace
        // 
        this.btnReplace.AutoSize = true;
        this.btnReplace.Location = new System.Drawing.Point(295, 40);
        this.btnReplace.Name = "btnReplace";
        this.btnReplace.Size = new System.Drawing.Size(90, 25);
        this.btnReplace.TabIndex = 5;
        this.btnReplace.Values.Text = "Replace";
        this.btnReplace.Click += new System.EventHandler(this.btnReplace_Click);
        // 
        // btnReplaceAll
        // 
        this.btnReplaceAll.AutoSize = true;
        this.btnReplaceAll.Location = new System.Drawing.Point(295, 71);
        this.btnReplaceAll.Name = "btnReplaceAll";
        this.btnReplaceAll.Size = new System.Drawing.Size(90, 25);
        this.btnReplaceAll.TabIndex = 9;
        this.btnReplaceAll.Values.Text = "Replace All";
        this.btnReplaceAll.Click += new System.EventHandler(this.btnReplaceAll_Click);
        // 
        // btnCancel
        // 
        this.btnCancel.AutoSize = true;
        this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btnCancel.Location = new System.Drawing.Point(295, 102);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(90, 25);
        this.btnCancel.TabIndex = 10;
        this.btnCancel.Values.Text = "Cancel";
        this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
        // 
        // chkRegex
        // 
        this.chkRegex.Location = new System.Drawing.Point(12, 81);
        this.chkRegex.Name = "chkRegex";
        this.chkRegex.Size = new System.Drawing.Size(152, 20);
        this.chkRegex.TabIndex = 11;
        this.chkRegex.Values.Text = "&Regular Expression";
        // 
        // chkMatchCase
        // 
        this.chkMatchCase.Location = new System.Drawing.Point(12, 107);
        this.chkMatchCase.Name = "chkMatchCase";
        this.chkMatchCase.Size = new System.Drawing.Size(85, 20);
        this.chkMatchCase.TabIndex = 12;
        this.chkMatchCase.Values.Text = "Match &Case";
        // 
        // FindReplaceForm
        // 
        this.AcceptButton = this.btnFindNext;
        this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.AutoSize = true;
        this.BackColor = System.Drawing.Color.White;
        this.CancelButton = this.btnCancel;
        this.ClientSize = new System.Drawing.Size(397, 134);
        this.Controls.Add(this.chkMatchCase);
        this.Controls.Add(this.chkRegex);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.btnReplaceAll);
        this.Controls.Add(this.btnReplace);
        this.Controls.Add(this.txtReplaceWith);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.btnFindNext);
        this.Controls.Add(this.txtSearchFor);
        this.Controls.Add(this.label1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FindReplaceForm";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Replace";
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion
}
