using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using MultiLanguage;

/// <summary>
/// Encoding detection helpers.
/// </summary>
public static class EncodingDetector
{
    /// <summary>
    /// Code pages preferred for outbound detection: ASCII, the system code page, Unicode and encodings with a preamble.
    /// </summary>
    public static int[] OutboundCodePages;

    /// <summary>
    /// Code pages preferred for inbound detection.
    /// </summary>
    public static int[] InboundCodePages;

    /// <summary>
    /// All code pages known to the system.
    /// </summary>
    public static int[] AllCodePages;

    /// <summary>
    /// Initializes the <see cref="EncodingDetector"/> class.
    /// </summary>
    static EncodingDetector()
    {
        // The three lists are built in preference order, because detection keeps the order it is
        // given. ASCII always comes first in each list.
        List<int> outboundCodePages = new List<int>();
        List<int> allCodePages = new List<int>();
        List<int> inboundCodePages = new List<int>();
        outboundCodePages.Add(Encoding.ASCII.CodePage);
        inboundCodePages.Add(Encoding.ASCII.CodePage);
        allCodePages.Add(Encoding.ASCII.CodePage);
        allCodePages.Add(Encoding.Default.CodePage);
        // The system code page joins the preferred lists only when it is single-byte. AllCodePages
        // takes it either way.
        if (Encoding.Default.IsSingleByte)
        {
            outboundCodePages.Add(Encoding.Default.CodePage);
            inboundCodePages.Add(Encoding.Default.CodePage);
        }
        // 50220 goes to the inbound and full lists but never to the outbound one.
        allCodePages.Add(50220); //jis
        inboundCodePages.Add(50220); //jis
        outboundCodePages.Add(Encoding.Unicode.CodePage);
        // Any encoding with a preamble (a byte order mark) becomes an outbound candidate. The
        // Contains check stops ASCII, the system code page and UTF-16 from being added twice.
        foreach (EncodingInfo ei in Encoding.GetEncodings())
        {
            if(!outboundCodePages.Contains(ei.CodePage))
            {
                if(Encoding.GetEncoding(ei.CodePage).GetPreamble().Length > 0)
                    outboundCodePages.Add(ei.CodePage);
            }
        }
        OutboundCodePages = outboundCodePages.ToArray();

        // Single-byte encodings are appended before multi-byte ones, so inbound detection prefers
        // them. Only code page numbers up to 1258 join the inbound list, while the full list takes
        // every code page once.
        foreach (EncodingInfo ei in Encoding.GetEncodings())
        {
            Encoding e = ei.GetEncoding();
            if (e.IsSingleByte)
            {
                if (!allCodePages.Contains(ei.CodePage))
                    allCodePages.Add(ei.CodePage);
                if (ei.CodePage <= 1258)
                    inboundCodePages.Add(ei.CodePage);
            }
        }
        foreach (EncodingInfo ei in Encoding.GetEncodings())
        {
            Encoding e = ei.GetEncoding();
            if(!e.IsSingleByte)
            {
                if (!allCodePages.Contains(ei.CodePage))
                    allCodePages.Add(ei.CodePage);
                if (ei.CodePage <= 1258)
                    inboundCodePages.Add(ei.CodePage);
            }
        }
        // UTF-16 is added last, so inbound detection reaches it only after every other listed code
        // page.
        inboundCodePages.Add(Encoding.Unicode.CodePage);
        InboundCodePages = inboundCodePages.ToArray();
        AllCodePages = allCodePages.ToArray();
    }

    /// <summary>
    /// Detects if value contains only ASCII characters.
    /// </summary>
    /// <param name="value">Value to determine</param>
    /// <returns>true if input value is null, empty or has no chars above 127; otherwise false.</returns>
    public static bool IsAsciiText(string value)
    {
        // Null and empty both count as ASCII. Any char above 127 makes the text non-ASCII, and
        // that includes each half of a surrogate pair.
        if(value == null || value.Length == 0)
            return true;
        foreach (char c in value)
        {
            if (c > 127)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Detects an encoding for the value using the inbound code pages,
    /// picking the most compact Unicode form when Unicode is detected.
    /// </summary>
    /// <param name="value">Text to check.</param>
    /// <returns>The detected encoding.</returns>
    public static Encoding DetectInboundEncodingWithFallback(string value)
    {
        return DetectEncodingWithFallback(value, InboundCodePages);
    }

    /// <summary>
    /// Detects an encoding for the value using the outbound code pages,
    /// picking the most compact Unicode form when Unicode is detected.
    /// </summary>
    /// <param name="value">Text to check.</param>
    /// <returns>The detected encoding.</returns>
    public static Encoding DetectOutboundEncodingWithFallback(string value)
    {
        return DetectEncodingWithFallback(value, OutboundCodePages);
    }

    /// <summary>
    /// Detects an encoding for the value using the given code pages,
    /// picking the most compact Unicode form when Unicode is detected.
    /// </summary>
    /// <param name="value">Text to check.</param>
    /// <param name="detectionOrder">Preferred code pages.</param>
    /// <returns>The detected encoding.</returns>
    public static Encoding DetectEncodingWithFallback(string value, int[] detectionOrder)
    {
        // When detection settles on UTF-16, this returns the smallest of UTF-7, UTF-8 and UTF-16
        // for this text. A tie keeps the earlier one because the checks use strict less-than. For
        // example, "é" takes 5 bytes in UTF-7, 2 in UTF-8 and 2 in UTF-16, giving UTF-8. "日本"
        // takes 8, 6 and 4, giving UTF-16.
        Encoding result = DetectEncoding(value, detectionOrder, true);
        if (result.CodePage == Encoding.Unicode.CodePage)
        {
            int byteCount = Encoding.UTF7.GetByteCount(value);
            result = Encoding.UTF7;
            int largestByteCount = byteCount;
            byteCount = Encoding.UTF8.GetByteCount(value);
            if (byteCount < largestByteCount)
            {
                result = Encoding.UTF8;
                largestByteCount = byteCount;
            }
            byteCount = Encoding.Unicode.GetByteCount(value);
            if (byteCount < largestByteCount)
            {
                result = Encoding.Unicode;
                largestByteCount = byteCount;
            }
        }
        return result;
    }

    /// <summary>
    /// Detects an encoding for the value using the inbound code pages.
    /// </summary>
    /// <param name="value">Text to check.</param>
    /// <returns>The detected encoding.</returns>
    public static Encoding DetectInboundEncoding(string value)
    {
        return DetectEncoding(value, InboundCodePages, true);
    }

    /// <summary>
    /// Detects an encoding for the value using the outbound code pages.
    /// </summary>
    /// <param name="value">Text to check.</param>
    /// <returns>The detected encoding.</returns>
    public static Encoding DetectOutboundEncoding(string value)
    {
        return DetectEncoding(value, OutboundCodePages, true);
    }

    /// <summary>
    /// Detects all candidate encodings for the value using the inbound code pages.
    /// </summary>
    /// <param name="value">Text to check.</param>
    /// <returns>The detected encodings.</returns>
    public static Encoding[] DetectInboundEncodings(string value)
    {
        return DetectEncodingCandidates(value, InboundCodePages, true);
    }

    /// <summary>
    /// Detects all candidate encodings for the value using the outbound code pages.
    /// </summary>
    /// <param name="value">Text to check.</param>
    /// <returns>The detected encodings.</returns>
    public static Encoding[] DetectOutboundEncodings(string value)
    {
        return DetectEncodingCandidates(value, OutboundCodePages, true);
    }

    /// <summary>
    /// Returns ASCII for empty text and when the detector reports no code page; otherwise it
    /// returns the first code page reported. A null value throws instead of counting as empty,
    /// unlike IsAsciiText.
    /// </summary>
    private static Encoding DetectEncoding(string value, int[] detectionOrder, bool attemptUnicode)
    {
        Encoding result = Encoding.ASCII;
        if (value == null)
            throw new ArgumentNullException("value");
        if (value.Length == 0)
            return Encoding.ASCII;
        IMultiLanguage3 ml = new CMultiLanguageClass();
        if (ml == null)
            throw new COMException("Platform Error: Could not create CMultiLanguageClass instance.");
        try
        {
            // Without a preferred list, the output buffer is sized to every encoding the system
            // knows. numDetected goes in as that capacity and comes back as the count written.
            int[] detected = new int[detectionOrder != null ? detectionOrder.Length : Encoding.GetEncodings().Length];
            uint numDetected = (uint)detected.Length;
            ushort specialChar = 63; //Use char='?'
            // Code pages are marshalled as 4-byte ints, so each buffer holds 4 bytes per entry.
            IntPtr pICodePages = (detectionOrder == null) ? IntPtr.Zero : Marshal.AllocCoTaskMem(4 * detectionOrder.Length);
            IntPtr pDetectedCodePages = Marshal.AllocCoTaskMem(4 * detected.Length);
            try
            {
                if (detectionOrder != null)
                    Marshal.Copy(detectionOrder, 0, pICodePages, detectionOrder.Length);
                // This zero-fills the output buffer, because AllocCoTaskMem leaves it
                // uninitialized.
                Marshal.Copy(detected, 0, pDetectedCodePages, detected.Length);
                // PreserveOrder follows attemptUnicode. PreferredOnly is set only when a preferred
                // list is given, so a null list lets the detector choose from all code pages.
                DetectionMode mlOptions = DetectionMode.ValidNls;
                if (attemptUnicode)
                    mlOptions |= DetectionMode.PreserveOrder;
                if (detectionOrder != null)
                    mlOptions |= DetectionMode.PreferredOnly;
                // The length passed is a count of UTF-16 chars, not bytes. specialChar is passed
                // by reference and holds '?'.
                ml.DetectOutboundCodePage(mlOptions, value, (uint)value.Length, pICodePages, (uint)((detectionOrder == null) ? 0 : detectionOrder.Length), pDetectedCodePages, ref numDetected, ref specialChar);
                if (numDetected > 0)
                {
                    int[] detectedCodePages = new int[numDetected];
                    Marshal.Copy(pDetectedCodePages, detectedCodePages, 0, detectedCodePages.Length);
                    result = Encoding.GetEncoding(detectedCodePages[0]);
                }
            }
            finally
            {
                // Both unmanaged buffers are freed even when the COM call throws.
                if (pICodePages != IntPtr.Zero)
                    Marshal.FreeCoTaskMem(pICodePages);
                Marshal.FreeCoTaskMem(pDetectedCodePages);
            }
        }
        finally
        {
            // The COM object is released at once instead of being left to the finalizer.
            if (Marshal.IsComObject(ml))
                Marshal.FinalReleaseComObject(ml);
        }
        return result;
    }

    /// <summary>
    /// Detects all candidate encodings for the value using the given code pages.
    /// </summary>
    /// <param name="value">Text to check.</param>
    /// <param name="detectionOrder">Preferred code pages.</param>
    /// <param name="attemptUnicode">Whether to keep the preferred order.</param>
    /// <returns>The detected encodings.</returns>
    public static Encoding[] DetectEncodingCandidates(string value, int[] detectionOrder, bool attemptUnicode)
    {
        // This follows the same call pattern as DetectEncoding, but it returns every reported code
        // page, in the detector's order.
        if (value == null)
            throw new ArgumentNullException("value");
        if (value.Length == 0)
            return new Encoding[] { Encoding.ASCII };
        List<Encoding> detectedEncodings = new List<Encoding>();
        IMultiLanguage3 ml = new CMultiLanguageClass();
        if (ml == null)
            throw new COMException("Platform Error: Could not create CMultiLanguageClass instance.");
        try
        {
            int[] detected = new int[detectionOrder != null ? detectionOrder.Length : Encoding.GetEncodings().Length];
            uint numDetected = (uint)detected.Length;
            ushort specialChar = 63; //Use char='?'
            IntPtr pICodePages = (detectionOrder == null) ? IntPtr.Zero : Marshal.AllocCoTaskMem(4 * detectionOrder.Length);
            IntPtr pDetectedCodePages = Marshal.AllocCoTaskMem(4 * detected.Length);
            try
            {
                if (detectionOrder != null)
                    Marshal.Copy(detectionOrder, 0, pICodePages, detectionOrder.Length);
                Marshal.Copy(detected, 0, pDetectedCodePages, detected.Length);
                DetectionMode mlOptions = DetectionMode.ValidNls | DetectionMode.PreferredOnly;
                if (attemptUnicode)
                    mlOptions |= DetectionMode.PreserveOrder;
                if (detectionOrder != null)
                    mlOptions |= DetectionMode.PreferredOnly;
                ml.DetectOutboundCodePage(mlOptions, value, (uint)value.Length, pICodePages, (uint)((detectionOrder == null) ? 0 : detectionOrder.Length), pDetectedCodePages, ref numDetected, ref specialChar);
                if (numDetected > 0)
                {
                    int[] detectedCodePages = new int[numDetected];
                    Marshal.Copy(pDetectedCodePages, detectedCodePages, 0, detectedCodePages.Length);
                    for (int i = 0; i < numDetected; ++i)
                    {
                        detectedEncodings.Add(Encoding.GetEncoding(detectedCodePages[i]));
                    }
                }
            }
            finally
            {
                if (pICodePages != IntPtr.Zero)
                    Marshal.FreeCoTaskMem(pICodePages);
                Marshal.FreeCoTaskMem(pDetectedCodePages);
            }
        }
        finally
        {
            if (Marshal.IsComObject(ml))
                Marshal.FinalReleaseComObject(ml);
        }
        return detectedEncodings.ToArray();
    }

    /// <summary>
    /// Guesses the encoding of the given bytes.
    /// </summary>
    /// <param name="bytes">Bytes to check.</param>
    /// <returns>The most likely encoding, or the system default if none is found.</returns>
    public static Encoding GuessEncoding(byte[] bytes)
    {
        // Falls back to the system code page when nothing is detected or the COM call fails. Other
        // exceptions still propagate.
        try
        {
            Encoding[] encodings = GuessEncodings(bytes, 1);
            if (encodings.Length > 0)
                return encodings[0];
            else
                return Encoding.Default;
        }
        catch (COMException)
        {
            return Encoding.Default;
        }
    }

    /// <summary>
    /// Guesses the possible encodings of the given bytes.
    /// </summary>
    /// <param name="bytes">Bytes to check.</param>
    /// <param name="maxDetectCount">Maximum number of encodings to return.</param>
    /// <returns>The detected encodings.</returns>
    public static Encoding[] GuessEncodings(byte[] bytes, int maxDetectCount)
    {
        // maxDetectCount sizes the result buffer, so it must be at least 1. Empty input returns
        // ASCII before the detector is called, which also keeps bytes[0] valid below.
        if (maxDetectCount < 1)
            throw new ArgumentOutOfRangeException("maxDetectCount", "Must detect at least 1 code page");
        if (bytes == null)
            throw new ArgumentNullException("bytes");
        if (bytes.Length == 0)
            return new Encoding[] { Encoding.ASCII };
        // Repeating the input adds no byte values that are not already in it. For 3 bytes, 85 full
        // copies fill 255 bytes, and the remainder of 1 copies the first byte into the last slot.
        if (bytes.Length < 256) //pad short input to 256 bytes by repetition.
        {
            byte[] newBuffer = new byte[256];
            int times = 256 / bytes.Length;
            for (int i = 0; i < times; ++i)
                Array.Copy(bytes, 0, newBuffer, bytes.Length * i, bytes.Length);
            int remainder = 256 % bytes.Length;
            if (remainder > 0)
                Array.Copy(bytes, 0, newBuffer, times * bytes.Length, remainder);
            bytes = newBuffer;
        }
        List<Encoding> detectedEncodings = new List<Encoding>();
        IMultiLanguage2 ml = new CMultiLanguageClass();
        if (ml == null)
            throw new COMException("Platform Error: Could not create CMultiLanguageClass instance.");
        try
        {
            // nscores goes in as the buffer capacity and comes back as the number of scores
            // filled. nInformationBytes likewise goes in as the byte count.
            CodePageInfo[] detected = new CodePageInfo[maxDetectCount];
            int nscores = detected.Length;
            int nInformationBytes = bytes.Length;
            DetectionOptions flags = DetectionOptions.None;
            // Passing the first elements by reference hands the detector the start of each array.
            ml.DetectInputCodepage(flags, 0, ref bytes[0], ref nInformationBytes, ref detected[0], ref nscores);
            if (nscores > 0)
            {
                for (int i = 0; i < nscores; ++i)
                {
                    detectedEncodings.Add(Encoding.GetEncoding((int)detected[i].nCodePage));
                }
            }
        }
        finally
        {
            if (Marshal.IsComObject(ml))
                Marshal.FinalReleaseComObject(ml);
        }
        return detectedEncodings.ToArray();
    }

    /// <summary>
    /// Opens a file, detects the encoding, and returns all file
    /// content in a string.
    /// </summary>
    /// <param name="value">File to read.</param>
    /// <returns>A string containing all decoded file content.</returns>
    public static string ReadTextWithDetectedEncoding(string value)
    {
        if (value == null)
            throw new ArgumentNullException("value");
        using (Stream readInStream = File.Open(value, FileMode.Open, FileAccess.Read))
        {
            // Read may return fewer bytes than asked for, so it loops. A zero return ends the loop
            // early.
            byte[] bytes = new byte[readInStream.Length];
            int offset = 0;
            while (offset < bytes.Length)
            {
                int read = readInStream.Read(bytes, offset, bytes.Length - offset);
                if (read <= 0)
                    break;
                offset += read;
            }
            // Detection sees the whole file, and pads it only if it is under 256 bytes.
            Encoding detectedEncoding = GuessEncoding(bytes);
            return detectedEncoding.GetString(bytes);
        }
    }

    /// <summary>
    /// Opens a file stream, detects the encoding, and returns a streamreader.
    /// </summary>
    /// <param name="value">File to read.</param>
    /// <returns>A stream reader for the input stream that will decode the incoming data with the detected encoding.</returns>
    public static StreamReader OpenTextFile(string value)
    {
        if (value == null)
            throw new ArgumentNullException("value");
        // On success the reader owns the stream. On failure the stream is disposed here before the
        // exception is rethrown.
        Stream stream = File.Open(value, FileMode.Open, FileAccess.Read);
        try
        {
            return OpenStreamReader(stream);
        }
        catch
        {
            stream.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Detects the encoding from a stream and returns a streamreader.
    /// </summary>
    /// <param name="value">Stream containing bytes to read.</param>
    /// <returns>A stream reader for the input stream that will decode the incoming data with the detected encoding.</returns>
    public static StreamReader OpenStreamReader(Stream value)
    {
        if (value == null)
            throw new ArgumentNullException("value");
        // Seeking is required because the sample is read from the start and the stream is rewound
        // afterwards.
        if (!value.CanSeek)
            throw new ArgumentException("Cannot read stream - stream does not support seeking.", "value");
        Encoding detectedEncoding = Encoding.Default;
        value.Seek(0, SeekOrigin.Begin);
        // At most the first 512 bytes are sampled, whatever the current position was.
        byte[] bytesToDetect = new byte[Math.Min(value.Length, 512)];
        value.Read(bytesToDetect, 0, bytesToDetect.Length);
        detectedEncoding = GuessEncoding(bytesToDetect);
        // Rewinding lets the reader decode from the first byte. This StreamReader constructor
        // still lets a byte order mark override the detected encoding.
        value.Seek(0, SeekOrigin.Begin);
        return new StreamReader(value, detectedEncoding);
    }
}
