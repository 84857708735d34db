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

  /// <summary>Lets the window handle its messages until the condition holds, for some seconds at most.</summary>
  public static bool Until(Func<bool> condition, int seconds = 5)
  {
    for (int wait = 0; wait < seconds * 20 && !condition(); wait++)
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
  /// Runs action; each modal window it opens is handed to the next answer, which closes it. Returns the last such
  /// window's message (a message box's text) or its title, or null when none opened.
  /// </summary>
  public static string Modal(Action action, params Action<Form>[] answers)
  {
    string seen = null;
    int answered = 0;
    int ticks = 0;
    Form last = null;
    using (Timer timer = new Timer { Interval = 100 })
    {
      timer.Tick += delegate
      {
        Form modal = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal && form.Visible);
        if (modal != null && modal != last && answered < answers.Length)
        {
          FieldInfo message = modal.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
          seen = message != null ? (string)message.GetValue(modal) : modal.Text;
          last = modal;
          ticks = 0;
          answers[answered++](modal);
        }
        else if (modal != null && ++ticks > 50)
        {
          // A window that its answer left open, or one with no answer, is closed so that the run goes on.
          modal.Close();
        }
      };
      timer.Start();
      action();
      Until(() => answered == answers.Length);
    }
    return seen;
  }

  /// <summary>The texts of a window's controls, one a line.</summary>
  public static string Texts(Control parent)
  {
    return string.Join("\n", parent.Controls.Cast<Control>().Select(control => control.Text + "\n" + Texts(control)));
  }

  public static void Accept(Form modal)
  {
    ((IButtonControl)modal.AcceptButton).PerformClick();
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
