using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using RibbonLib;
using RibbonLib.Controls;

public sealed partial class MainForm
{
  private void InitializeComponent()
  {
    components = new Container();
    kryptonManager = new KryptonManager();
    saveFileDialog = new SaveFileDialog();
    openFileDialog = new OpenFileDialog();
    toolStripPanel1 = new ToolStripPanel();
    toolStripPanel2 = new ToolStripPanel();
    toolStripPanel3 = new ToolStripPanel();
    toolStripPanel4 = new ToolStripPanel();
    toolStripContentPanel = new ToolStripContentPanel();
    ribbon = new Ribbon();
    statusStrip = new StatusStrip();
    statusLabel = new ToolStripStatusLabel();
    printDocument = new PrintDocument();
    printDialog = new PrintDialog();
    pageSetupDialog = new PageSetupDialog();
    contextMenuStrip = new ContextMenuStrip(components);
    contextMenuItem1 = new ToolStripMenuItem();
    contextSeparator1 = new ToolStripSeparator();
    contextMenuItem2 = new ToolStripMenuItem();
    contextMenuItem3 = new ToolStripMenuItem();
    contextMenuItem4 = new ToolStripMenuItem();
    contextSeparator2 = new ToolStripSeparator();
    contextMenuItem5 = new ToolStripMenuItem();
    editor = new EditorTextBox();
    backgroundWorker = new BackgroundWorker();
    statusStrip.SuspendLayout();
    contextMenuStrip.SuspendLayout();
    toolStripContentPanel.SuspendLayout();
    SuspendLayout();
    saveFileDialog.Filter = "Text Documents (*.txt)|*.txt|All Files (*.*)|*.*";
    openFileDialog.Filter = "Text Documents (*.txt)|*.txt|All Files (*.*)|*.*";
    printDocument.BeginPrint += new PrintEventHandler(printDocument_BeginPrint);
    printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);
    printDialog.Document = printDocument;
    printDialog.UseEXDialog = true;
    pageSetupDialog.Document = printDocument;
    backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
    toolStripPanel1.Dock = DockStyle.Top;
    toolStripPanel2.Dock = DockStyle.Bottom;
    toolStripPanel3.Dock = DockStyle.Left;
    toolStripPanel4.Dock = DockStyle.Right;
    toolStripContentPanel.Controls.Add(editor);
    toolStripContentPanel.Dock = DockStyle.Fill;
    contextMenuItem1.Text = "Undo";
    contextMenuItem1.Click += new System.EventHandler(ribbonButton13_ExecuteEvent);
    contextMenuItem2.Text = "Cut";
    contextMenuItem2.Click += new System.EventHandler(ribbonButton11_ExecuteEvent);
    contextMenuItem3.Text = "Copy";
    contextMenuItem3.Click += new System.EventHandler(ribbonButton12_ExecuteEvent);
    contextMenuItem4.Text = "Paste";
    contextMenuItem4.Click += new System.EventHandler(ribbonButton10_ExecuteEvent);
    contextMenuItem5.Text = "Select All";
    contextMenuItem5.Click += new System.EventHandler(ribbonButton14_ExecuteEvent);
    contextMenuStrip.Items.AddRange(new ToolStripItem[] {
      contextMenuItem1, contextSeparator1, contextMenuItem2, contextMenuItem3, contextMenuItem4,
      contextSeparator2, contextMenuItem5 });
    editor.AcceptsTab = true;
    editor.ContextMenuStrip = contextMenuStrip;
    editor.Dock = DockStyle.Fill;
    editor.Font = new Font("Courier New", 10f);
    editor.HideSelection = false;
    editor.MaxLength = 0;
    editor.Multiline = true;
    editor.ScrollBars = ScrollBars.Both;
    editor.WordWrap = false;
    editor.TextChanged += new System.EventHandler(editor_TextChanged);
    editor.KeyUp += new KeyEventHandler(editor_CaretMoved);
    editor.MouseUp += new MouseEventHandler(editor_CaretMoved);
    statusStrip.Dock = DockStyle.Bottom;
    statusStrip.Items.Add(statusLabel);
    applicationMenu = new RibbonApplicationMenu(ribbon, 1);
    ribbonButton1 = NewButton(2, "New", ribbonButton1_ExecuteEvent);
    ribbonButton2 = NewButton(3, "Open...", ribbonButton2_ExecuteEvent);
    ribbonButton3 = NewButton(4, "Save", ribbonButton3_ExecuteEvent);
    ribbonButton4 = NewButton(5, "Save As...", ribbonButton4_ExecuteEvent);
    ribbonButton5 = NewButton(6, "Print...", ribbonButton5_ExecuteEvent);
    ribbonButton6 = NewButton(7, "Page Setup...", ribbonButton6_ExecuteEvent);
    ribbonButton7 = NewButton(8, "Encrypt...", ribbonButton7_ExecuteEvent);
    ribbonButton8 = NewButton(9, "Decrypt...", ribbonButton8_ExecuteEvent);
    ribbonButton9 = NewButton(10, "Exit", ribbonButton9_ExecuteEvent);
    recentItems = new RibbonRecentItems(ribbon, 11);
    recentItems.Label = "Recent";
    recentItems.ExecuteEvent += recentItems_ExecuteEvent;
    ribbonButton10 = NewButton(12, "Paste", ribbonButton10_ExecuteEvent);
    ribbonButton11 = NewButton(13, "Cut", ribbonButton11_ExecuteEvent);
    ribbonButton12 = NewButton(14, "Copy", ribbonButton12_ExecuteEvent);
    fontControl = new RibbonFontControl(ribbon, 15);
    fontControl.Label = "Font...";
    fontControl.ExecuteEvent += fontControl_ExecuteEvent;
    ribbonButton13 = NewButton(16, "Undo", ribbonButton13_ExecuteEvent);
    ribbonButton14 = NewButton(17, "Select All", ribbonButton14_ExecuteEvent);
    ribbonButton15 = NewButton(18, "Time/Date", ribbonButton15_ExecuteEvent);
    ribbonButton16 = NewButton(19, "Find...", ribbonButton16_ExecuteEvent);
    ribbonButton17 = NewButton(20, "Find Next", ribbonButton17_ExecuteEvent);
    ribbonButton18 = NewButton(21, "Replace...", ribbonButton18_ExecuteEvent);
    ribbonCheckBox1 = new RibbonCheckBox(ribbon, 22);
    ribbonCheckBox1.Label = "Word Wrap";
    ribbonCheckBox1.ExecuteEvent += ribbonCheckBox1_ExecuteEvent;
    ribbonCheckBox2 = new RibbonCheckBox(ribbon, 23);
    ribbonCheckBox2.Label = "Status Bar";
    ribbonCheckBox2.ExecuteEvent += ribbonCheckBox2_ExecuteEvent;
    ribbonButton19 = NewButton(24, "Check for Updates", ribbonButton19_ExecuteEvent);
    ribbonButton20 = NewButton(25, "About...", ribbonButton20_ExecuteEvent);
    quickAccessToolbar = new RibbonQuickAccessToolbar(ribbon, 26);
    AutoScaleDimensions = new SizeF(6f, 13f);
    AutoScaleMode = AutoScaleMode.Font;
    ClientSize = new Size(800, 600);
    Controls.Add(toolStripContentPanel);
    Controls.Add(toolStripPanel3);
    Controls.Add(toolStripPanel4);
    Controls.Add(toolStripPanel1);
    Controls.Add(toolStripPanel2);
    Controls.Add(ribbon);
    Controls.Add(statusStrip);
    Name = "MainForm";
    FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
    statusStrip.ResumeLayout(false);
    statusStrip.PerformLayout();
    contextMenuStrip.ResumeLayout(false);
    toolStripContentPanel.ResumeLayout(false);
    toolStripContentPanel.PerformLayout();
    ResumeLayout(false);
    PerformLayout();
  }

  private RibbonButton NewButton(uint commandId, string label, System.EventHandler<ExecuteEventArgs> handler)
  {
    RibbonButton button = new RibbonButton(ribbon, commandId);
    button.Label = label;
    button.ExecuteEvent += handler;
    return button;
  }
}

internal sealed partial class AboutDialog
{
  private void InitializeComponent()
  {
    components = new Container();
    tableLayoutPanel = new TableLayoutPanel();
    logoPictureBox = new PictureBox();
    productLinkLabel = new KryptonLinkLabel();
    versionLabel = new KryptonLabel();
    copyrightLabel = new KryptonLabel();
    companyLinkLabel = new KryptonLinkLabel();
    descriptionTextBox = new KryptonRichTextBox();
    okButton = new KryptonButton();
    tableLayoutPanel.SuspendLayout();
    ((ISupportInitialize)logoPictureBox).BeginInit();
    SuspendLayout();
    tableLayoutPanel.ColumnCount = 2;
    tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33f));
    tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 67f));
    tableLayoutPanel.RowCount = 6;
    for (int row = 0; row < 4; row++)
    {
      tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26f));
    }
    tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
    tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 34f));
    tableLayoutPanel.Controls.Add(logoPictureBox, 0, 0);
    tableLayoutPanel.SetRowSpan(logoPictureBox, 6);
    tableLayoutPanel.Controls.Add(productLinkLabel, 1, 0);
    tableLayoutPanel.Controls.Add(versionLabel, 1, 1);
    tableLayoutPanel.Controls.Add(copyrightLabel, 1, 2);
    tableLayoutPanel.Controls.Add(companyLinkLabel, 1, 3);
    tableLayoutPanel.Controls.Add(descriptionTextBox, 1, 4);
    tableLayoutPanel.Controls.Add(okButton, 1, 5);
    tableLayoutPanel.Dock = DockStyle.Fill;
    tableLayoutPanel.Padding = new Padding(9);
    logoPictureBox.Dock = DockStyle.Fill;
    logoPictureBox.Image = ImageResources.GetUpdateImage();
    logoPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
    productLinkLabel.Dock = DockStyle.Fill;
    versionLabel.Dock = DockStyle.Fill;
    copyrightLabel.Dock = DockStyle.Fill;
    companyLinkLabel.Dock = DockStyle.Fill;
    descriptionTextBox.Dock = DockStyle.Fill;
    descriptionTextBox.ReadOnly = true;
    okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
    okButton.DialogResult = DialogResult.OK;
    okButton.Values.Text = "OK";
    AcceptButton = okButton;
    ClientSize = new Size(435, 283);
    Controls.Add(tableLayoutPanel);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "AboutDialog";
    ShowIcon = false;
    ShowInTaskbar = false;
    StartPosition = FormStartPosition.CenterParent;
    tableLayoutPanel.ResumeLayout(false);
    tableLayoutPanel.PerformLayout();
    ((ISupportInitialize)logoPictureBox).EndInit();
    ResumeLayout(false);
  }
}

public sealed partial class OptionsDialog
{
  private void InitializeComponent()
  {
    components = new Container();
    kryptonLabel1 = new KryptonLabel();
    kryptonTextBox1 = new KryptonTextBox();
    kryptonButton1 = new KryptonButton();
    kryptonButton2 = new KryptonButton();
    kryptonCheckBox1 = new KryptonCheckBox();
    kryptonCheckBox2 = new KryptonCheckBox();
    SuspendLayout();
    kryptonLabel1.Location = new Point(12, 12);
    kryptonLabel1.TabIndex = 0;
    kryptonLabel1.Values.Text = "Find what:";
    kryptonTextBox1.Location = new Point(84, 12);
    kryptonTextBox1.Size = new Size(202, 20);
    kryptonTextBox1.TabIndex = 1;
    kryptonButton1.Location = new Point(295, 9);
    kryptonButton1.Size = new Size(90, 25);
    kryptonButton1.TabIndex = 2;
    kryptonButton1.Values.Text = "&Find Next";
    kryptonButton1.Click += new System.EventHandler(kryptonButton1_Click);
    kryptonButton2.Location = new Point(295, 40);
    kryptonButton2.Size = new Size(90, 25);
    kryptonButton2.TabIndex = 3;
    kryptonButton2.Values.Text = "Cancel";
    kryptonButton2.Click += new System.EventHandler(kryptonButton2_Click);
    kryptonCheckBox1.Location = new Point(12, 45);
    kryptonCheckBox1.Size = new Size(120, 20);
    kryptonCheckBox1.TabIndex = 4;
    kryptonCheckBox1.Values.Text = "Match &case";
    kryptonCheckBox2.Location = new Point(12, 71);
    kryptonCheckBox2.Size = new Size(120, 20);
    kryptonCheckBox2.TabIndex = 5;
    kryptonCheckBox2.Values.Text = "&Wrap around";
    AcceptButton = kryptonButton1;
    BackColor = Color.White;
    CancelButton = kryptonButton2;
    ClientSize = new Size(397, 100);
    Controls.Add(kryptonCheckBox2);
    Controls.Add(kryptonCheckBox1);
    Controls.Add(kryptonButton2);
    Controls.Add(kryptonButton1);
    Controls.Add(kryptonTextBox1);
    Controls.Add(kryptonLabel1);
    FormBorderStyle = FormBorderStyle.FixedDialog;
    MaximizeBox = false;
    MinimizeBox = false;
    Name = "OptionsDialog";
    ShowIcon = false;
    ShowInTaskbar = false;
    Text = "Find";
    ResumeLayout(false);
    PerformLayout();
  }
}
