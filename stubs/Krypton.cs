// Stand-in for the Krypton Toolkit (ComponentFactory.Krypton.Toolkit), which no registry serves here.
// Each control is the plain Windows Forms control underneath, with only the members the program calls.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
  /// <summary>Sets the look of the Krypton controls; the plain controls keep their own.</summary>
  public class KryptonManager : Component
  {
  }

  /// <summary>A control's text and the extra text shown after it.</summary>
  public class KryptonValues
  {
    private readonly Control owner;
    private string text = string.Empty;
    private string extraText = string.Empty;

    public KryptonValues(Control owner)
    {
      this.owner = owner;
    }

    public string Text
    {
      get { return text; }
      set { text = value ?? string.Empty; Show(); }
    }

    public string ExtraText
    {
      get { return extraText; }
      set { extraText = value ?? string.Empty; Show(); }
    }

    private void Show()
    {
      owner.Text = extraText.Length == 0 ? text : text + " " + extraText;
    }
  }

  /// <summary>The font a control's content is drawn in.</summary>
  public class KryptonContent
  {
    private readonly Control owner;

    public KryptonContent(Control owner)
    {
      this.owner = owner;
    }

    public Font Font
    {
      get { return owner.Font; }
      set { owner.Font = value; }
    }
  }

  public class KryptonState
  {
    public KryptonState(Control owner)
    {
      Content = new KryptonContent(owner);
    }

    public KryptonContent Content { get; private set; }
  }

  public class KryptonLabel : Label
  {
    public KryptonLabel()
    {
      AutoSize = true;
      Values = new KryptonValues(this);
    }

    public KryptonValues Values { get; private set; }
  }

  public class KryptonLinkLabel : LinkLabel
  {
  }

  public class KryptonButton : Button
  {
    public KryptonButton()
    {
      Values = new KryptonValues(this);
    }

    public KryptonValues Values { get; private set; }
  }

  public class KryptonCheckBox : CheckBox
  {
    public KryptonCheckBox()
    {
      Values = new KryptonValues(this);
    }

    public KryptonValues Values { get; private set; }
  }

  public class KryptonTextBox : TextBox
  {
    public KryptonTextBox()
    {
      StateCommon = new KryptonState(this);
    }

    public KryptonState StateCommon { get; private set; }
  }

  public class KryptonRichTextBox : RichTextBox
  {
  }

  public static class KryptonMessageBox
  {
    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      return MessageBox.Show(text, caption, buttons, icon);
    }
  }
}
