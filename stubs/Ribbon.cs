// Stand-in for the Windows Ribbon for WinForms (RibbonLib, RibbonLib.Controls), which no registry serves here and which
// needs Windows' native ribbon. The ribbon is a plain strip with one clickable item per command, in the order the
// commands are made, labelled as the program labels them; a click raises the command's ExecuteEvent.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RibbonLib.Controls;

namespace RibbonLib
{
  public class Ribbon : ToolStrip
  {
    public Ribbon()
    {
      Dock = DockStyle.Top;
      GripStyle = ToolStripGripStyle.Hidden;
      LayoutStyle = ToolStripLayoutStyle.Flow;
    }
  }
}

namespace RibbonLib.Controls
{
  public class ExecuteEventArgs : EventArgs
  {
  }

  /// <summary>A command shown as a button on the strip.</summary>
  public class RibbonButton
  {
    private readonly ToolStripItem item;

    public RibbonButton(Ribbon ribbon, uint commandId)
      : this(ribbon, new ToolStripButton())
    {
    }

    protected RibbonButton(Ribbon ribbon, ToolStripItem item)
    {
      this.item = item;
      if (!(item is ToolStripDropDownItem))
      {
        item.Click += delegate { OnClick(); };
      }
      ribbon.Items.Add(item);
    }

    public event EventHandler<ExecuteEventArgs> ExecuteEvent;

    public string Label
    {
      get { return item.Text; }
      set { item.Text = value; }
    }

    protected virtual void OnClick()
    {
      RaiseExecuteEvent();
    }

    protected void RaiseExecuteEvent()
    {
      if (ExecuteEvent != null)
      {
        ExecuteEvent(this, new ExecuteEventArgs());
      }
    }
  }

  /// <summary>A command that a click toggles on and off.</summary>
  public class RibbonCheckBox : RibbonButton
  {
    private readonly ToolStripButton button;

    public RibbonCheckBox(Ribbon ribbon, uint commandId)
      : this(ribbon, new ToolStripButton { CheckOnClick = true })
    {
    }

    private RibbonCheckBox(Ribbon ribbon, ToolStripButton button)
      : base(ribbon, button)
    {
      this.button = button;
    }

    public bool BooleanValue
    {
      get { return button.Checked; }
      set { button.Checked = value; }
    }
  }

  /// <summary>A font picker: a click shows a font dialog over the current values and, on OK, takes its font.</summary>
  public class RibbonFontControl : RibbonButton
  {
    public RibbonFontControl(Ribbon ribbon, uint commandId)
      : base(ribbon, new ToolStripButton())
    {
      FamilyName = SystemFonts.DefaultFont.Name;
      Size = 10;
    }

    public string FamilyName { get; set; }

    public decimal Size { get; set; }

    public bool Bold { get; set; }

    public bool Italic { get; set; }

    public bool Underline { get; set; }

    public bool Strikethrough { get; set; }

    protected override void OnClick()
    {
      using (FontDialog dialog = new FontDialog())
      {
        FontStyle style = (Bold ? FontStyle.Bold : 0) | (Italic ? FontStyle.Italic : 0)
          | (Underline ? FontStyle.Underline : 0) | (Strikethrough ? FontStyle.Strikeout : 0);
        dialog.Font = new Font(FamilyName, (float)Size, style);
        if (dialog.ShowDialog() != DialogResult.OK)
        {
          return;
        }
        Font font = dialog.Font;
        FamilyName = font.Name;
        Size = (decimal)font.SizeInPoints;
        Bold = font.Bold;
        Italic = font.Italic;
        Underline = font.Underline;
        Strikethrough = font.Strikeout;
      }
      RaiseExecuteEvent();
    }
  }

  /// <summary>The recent items: a drop-down of their labels; picking one raises the event with its index.</summary>
  public class RibbonRecentItems : RibbonButton
  {
    private readonly ToolStripDropDownButton button;
    private IList<RecentItemsPropertySet> recentItems = new List<RecentItemsPropertySet>();

    public RibbonRecentItems(Ribbon ribbon, uint commandId)
      : this(ribbon, new ToolStripDropDownButton())
    {
    }

    private RibbonRecentItems(Ribbon ribbon, ToolStripDropDownButton button)
      : base(ribbon, button)
    {
      this.button = button;
    }

    public int SelectedIndex { get; private set; }

    public IList<RecentItemsPropertySet> RecentItems
    {
      get { return recentItems; }
      set
      {
        recentItems = value;
        button.DropDownItems.Clear();
        for (int i = 0; i < value.Count; i++)
        {
          int index = i;
          button.DropDownItems.Add(value[i].Label, null, delegate
          {
            SelectedIndex = index;
            RaiseExecuteEvent();
          });
        }
      }
    }
  }

  public class RecentItemsPropertySet
  {
    public string Label { get; set; }
  }

  /// <summary>The application menu: its commands stand on the strip like the others.</summary>
  public class RibbonApplicationMenu
  {
    public RibbonApplicationMenu(Ribbon ribbon, uint commandId)
    {
    }
  }

  /// <summary>The quick access toolbar: the strip has no separate one.</summary>
  public class RibbonQuickAccessToolbar
  {
    public RibbonQuickAccessToolbar(Ribbon ribbon, uint commandId)
    {
    }
  }
}
