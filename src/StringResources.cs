using System.Globalization;

/// <summary>
/// Looks up the program's own strings by id. This build carries no string table: each id reads as its digits.
/// </summary>
internal static class StringResources
{
  internal static string GetString(int id)
  {
    return id.ToString(CultureInfo.InvariantCulture);
  }
}
