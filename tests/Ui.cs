using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RibbonLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the program's windows as a user would: the ribbon's items, buttons, and the modal windows a command opens.
/// </summary>
internal static class Ui
{
  public static MainForm Show(MainForm form)
  {
    form.Show();
    Application.DoEvents();
    return form;
  }

  /// <summary>Lets the window handle its messages until the condition holds, for five seconds at most.</summary>
  public static bool Until(Func<bool> condition)
  {
    for (int wait = 0; wait < 100 && !condition(); wait++)
    {
      Application.DoEvents();
      System.Threading.Thread.Sleep(50);
    }
    return condition();
  }

  public static ToolStripItem Item(Form form, string label)
  {
    return form.Controls.OfType<Ribbon>().Single().Items.Cast<ToolStripItem>().Single(item => item.Text == label);
  }

  public static void Click(Form form, string label)
  {
    Item(form, label).PerformClick();
  }

  public static T Find<T>(Control parent, Func<T, bool> match = null) where T : Control
  {
    foreach (Control control in parent.Controls)
    {
      T found = control as T;
      if (found != null && (match == null || match(found)))
      {
        return found;
      }
      found = Find(control, match);
      if (found != null)
      {
        return found;
      }
    }
    return null;
  }

  public static void Press(Control parent, string text)
  {
    Find<Button>(parent, button => button.Text.Replace("&", "") == text).PerformClick();
  }

  /// <summary>
  /// Runs action; the first modal window it opens is handed to answer, which closes it. Returns that window's message
  /// (a message box's text) or its title, or null when none opened.
  /// </summary>
  public static string Modal(Action action, Action<Form> answer)
  {
    string seen = null;
    int ticks = 0;
    using (Timer timer = new Timer { Interval = 100 })
    {
      timer.Tick += delegate
      {
        Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal && form.Visible);
        if (modal == null)
        {
          return;
        }
        if (seen == null)
        {
          FieldInfo message = modal.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
          seen = message != null ? (string)message.GetValue(modal) : modal.Text;
          answer(modal);
        }
        else if (++ticks > 50)
        {
          // A window that its answer left open, or a second one, is closed so that the run goes on.
          modal.Close();
        }
      };
      timer.Start();
      action();
    }
    return seen;
  }

  /// <summary>Types a path into a file dialog and presses its button.</summary>
  public static Action<Form> File(string path, string button)
  {
    return modal =>
    {
      Find<ComboBox>(modal, box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
      Press(modal, button);
    };
  }

  /// <summary>Presses the button of a modal window, as a click would.</summary>
  public static Action<Form> Answer(string button)
  {
    return modal => Press(modal, button);
  }
}
