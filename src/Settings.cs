/*
 * Keeps the main window's state, size and location, and the update feed address, as user-scoped
 * settings, all reached through one shared instance. Each property reads or writes the base
 * class's indexer under its own name and casts the stored object back to the property's type.
 */
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace Notepad.Properties
{
  /// <summary>
  /// The user's settings: the main window's placement and the update feed's address.
  /// </summary>
  internal sealed class Settings : ApplicationSettingsBase
  {
    /// <summary>
    /// Synchronized wraps the instance so that access to its values from several threads is
    /// serialized.
    /// </summary>
    private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

    public static Settings Default
    {
      get { return defaultInstance; }
    }

    [UserScopedSetting]
    [DefaultSettingValue("Normal")]
    public FormWindowState FormState
    {
      get { return (FormWindowState)this["FormState"]; }
      set { this["FormState"] = value; }
    }

    [UserScopedSetting]
    [DefaultSettingValue("800, 600")]
    public Size NewSize
    {
      get { return (Size)this["NewSize"]; }
      set { this["NewSize"] = value; }
    }

    [UserScopedSetting]
    [DefaultSettingValue("100, 100")]
    public Point NotepadLocation
    {
      get { return (Point)this["NotepadLocation"]; }
      set { this["NotepadLocation"] = value; }
    }

    [UserScopedSetting]
    [DefaultSettingValue("http://localhost:8080/version.txt")]
    public string UpdateUrl
    {
      get { return (string)this["UpdateUrl"]; }
      set { this["UpdateUrl"] = value; }
    }
  }
}
