// Stand-in for mlang (MultiLanguage), Windows' COM library for code page detection, which has no COM here.
// Input detection is handed to UTF.Unknown; outbound detection tries each code page's encoder on the text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using UtfUnknown;

namespace MultiLanguage
{
  [Flags]
  public enum DetectionMode
  {
    ValidNls = 0x8,
    PreserveOrder = 0x10,
    PreferredOnly = 0x20,
  }

  public enum DetectionOptions
  {
    None = 0,
  }

  public struct CodePageInfo
  {
    public uint nCodePage;
  }

  public interface IMultiLanguage2
  {
    void DetectInputCodepage(DetectionOptions flags, uint preferredCodePage, ref byte source, ref int sourceSize,
      ref CodePageInfo encodings, ref int scores);
  }

  public interface IMultiLanguage3
  {
    void DetectOutboundCodePage(DetectionMode flags, string text, uint length, IntPtr preferredCodePages,
      uint preferredCount, IntPtr detectedCodePages, ref uint detectedCount, ref ushort specialChar);
  }

  public class CMultiLanguageClass : IMultiLanguage2, IMultiLanguage3
  {
    /// <summary>
    /// Guesses the code pages of sourceSize bytes from source, best first, into the scores entries from encodings on;
    /// scores is set to how many were found.
    /// </summary>
    public unsafe void DetectInputCodepage(DetectionOptions flags, uint preferredCodePage, ref byte source,
      ref int sourceSize, ref CodePageInfo encodings, ref int scores)
    {
      byte[] bytes = new byte[sourceSize];
      fixed (byte* start = &source)
      {
        Marshal.Copy((IntPtr)start, bytes, 0, sourceSize);
      }
      int[] codePages = CharsetDetector.DetectFromBytes(bytes).Details
        .Where(detail => detail.Encoding != null)
        .OrderByDescending(detail => detail.Confidence)
        .Select(detail => detail.Encoding.CodePage)
        .Distinct()
        .Take(scores)
        .ToArray();
      fixed (CodePageInfo* found = &encodings)
      {
        for (int i = 0; i < codePages.Length; i++)
        {
          found[i].nCodePage = (uint)codePages[i];
        }
      }
      scores = codePages.Length;
    }

    /// <summary>
    /// Writes to detectedCodePages, up to detectedCount of them, the code pages that hold the text unchanged: the
    /// preferred ones in their order when PreferredOnly is asked, else all the system's. detectedCount is set to how
    /// many were found.
    /// </summary>
    public void DetectOutboundCodePage(DetectionMode flags, string text, uint length, IntPtr preferredCodePages,
      uint preferredCount, IntPtr detectedCodePages, ref uint detectedCount, ref ushort specialChar)
    {
      int[] candidates;
      if ((flags & DetectionMode.PreferredOnly) != 0 && preferredCodePages != IntPtr.Zero)
      {
        candidates = new int[preferredCount];
        Marshal.Copy(preferredCodePages, candidates, 0, candidates.Length);
      }
      else
      {
        candidates = Encoding.GetEncodings().Select(info => info.CodePage).ToArray();
      }
      string value = text.Substring(0, (int)length);
      int[] holding = candidates.Distinct().Where(codePage => Holds(codePage, value)).Take((int)detectedCount).ToArray();
      Marshal.Copy(holding, 0, detectedCodePages, holding.Length);
      detectedCount = (uint)holding.Length;
    }

    // Encodes and decodes again: some encoders replace what they can't hold even with an exception fallback.
    private static bool Holds(int codePage, string value)
    {
      try
      {
        Encoding encoding = Encoding.GetEncoding(codePage, EncoderFallback.ExceptionFallback,
          DecoderFallback.ExceptionFallback);
        return encoding.GetString(encoding.GetBytes(value)) == value;
      }
      catch (ArgumentException)
      {
        return false;
      }
      catch (NotSupportedException)
      {
        return false;
      }
    }
  }
}
