/*
 * Checks the encoding detector from outside, with inputs built by the framework's own encoders.
 * The first test feeds it bytes, a file path and a stream, and expects the original text back. The
 * second feeds it strings and expects the encodings that can carry them. The third expects
 * argument exceptions for nulls, a zero count and a stream that cannot seek.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Xunit;

public class EncodingDetectorTests
{
  /// <summary>
  /// Every letter here exists in code page 1252, so encoding it there gives one byte per character.
  /// The same string is the expected text after the file round trip.
  /// </summary>
  private const string Latin = "Les élèves étudient la géographie. Müller führt über die Straße.";

  [Fact]
  public void GuessesTheEncodingOfBytesAndReadsTextWithIt()
  {
    byte[] utf8 = Encoding.UTF8.GetBytes("Voilà le café, жена и дети.");
    Assert.Equal(Encoding.UTF8.CodePage, EncodingDetector.GuessEncoding(utf8).CodePage);
    // Either 1252 or ISO-8859-1 (28591) counts as right, because these letters have the same byte
    // values in both; only the first of the two requested guesses is checked.
    Assert.Contains(EncodingDetector.GuessEncodings(Encoding.GetEncoding(1252).GetBytes(Latin), 2)[0].CodePage,
      new[] { 1252, 28591 });
    // An empty array is expected to fall back to ASCII rather than throw.
    Assert.Equal(Encoding.ASCII, EncodingDetector.GuessEncoding(new byte[0]));
    string path = Path.GetTempFileName();
    // The file gets no byte order mark, so reading it back as Latin depends on detection from the
    // bytes alone.
    File.WriteAllBytes(path, Encoding.GetEncoding(1252).GetBytes(Latin));
    Assert.Equal(Latin, EncodingDetector.ReadTextWithDetectedEncoding(path));
    using (StreamReader reader = EncodingDetector.OpenTextFile(path))
    {
      Assert.Equal(Latin, reader.ReadToEnd());
    }
    // GetBytes writes no byte order mark, so the UTF-16 little-endian preamble is prepended by
    // hand; the reader must skip it for ReadToEnd to equal the bare text.
    byte[] utf16 = Encoding.Unicode.GetPreamble().Concat(Encoding.Unicode.GetBytes("Unicode: é ж")).ToArray();
    using (StreamReader reader = EncodingDetector.OpenStreamReader(new MemoryStream(utf16)))
    {
      Assert.Equal("Unicode: é ж", reader.ReadToEnd());
    }
  }

  [Fact]
  public void PicksTheEncodingsThatHoldAText()
  {
    Assert.True(EncodingDetector.IsAsciiText("plain"));
    Assert.False(EncodingDetector.IsAsciiText("café"));
    Assert.Equal(Encoding.ASCII, EncodingDetector.DetectOutboundEncoding("plain"));
    Assert.Equal(Encoding.ASCII, EncodingDetector.DetectOutboundEncodings("plain")[0]);
    Assert.Equal(Encoding.Unicode, EncodingDetector.DetectOutboundEncoding("café"));
    Assert.Equal(Encoding.UTF8, EncodingDetector.DetectOutboundEncodingWithFallback("café"));
    Assert.Equal(Encoding.UTF8, EncodingDetector.DetectInboundEncodingWithFallback("café ✓"));
    // Either ISO-2022-JP (50220) or Shift-JIS (932) is accepted as the single guess.
    int[] japanese = { 50220, 932 };
    Assert.Contains(EncodingDetector.DetectInboundEncoding("日本語").CodePage, japanese);
    Encoding[] candidates = EncodingDetector.DetectInboundEncodings("日本語");
    Assert.All(candidates, encoding => Assert.Contains(encoding.CodePage, EncodingDetector.InboundCodePages));
    Assert.Contains(candidates, encoding => encoding.CodePage == 932);
    // From ASCII (20127), 1252 and UTF-16, café rules out ASCII because of é, and the result keeps
    // the other two in the order given.
    Assert.Equal(new[] { 1252, 1200 }, EncodingDetector.DetectEncodingCandidates("café", new[] { 20127, 1252, 1200 }, true)
      .Select(encoding => encoding.CodePage));
  }

  [Fact]
  public void RefusesNullsACountBelowOneAndAStreamThatCantSeek()
  {
    Assert.Throws<ArgumentNullException>(() => EncodingDetector.DetectOutboundEncoding(null));
    Assert.Throws<ArgumentNullException>(() => EncodingDetector.DetectEncodingCandidates(null, new[] { 1200 }, true));
    Assert.Throws<ArgumentNullException>(() => EncodingDetector.GuessEncodings(null, 1));
    // A count of zero fails even with non-empty input, so at least one guess must be asked for.
    Assert.Throws<ArgumentOutOfRangeException>(() => EncodingDetector.GuessEncodings(new byte[] { 65 }, 0));
    Assert.Throws<ArgumentNullException>(() => EncodingDetector.OpenTextFile(null));
    // A decompressing GZipStream reports CanSeek as false, which is the case OpenStreamReader must
    // reject.
    using (GZipStream unseekable = new GZipStream(new MemoryStream(), CompressionMode.Decompress))
    {
      Assert.Throws<ArgumentException>(() => EncodingDetector.OpenStreamReader(unseekable));
    }
  }
}
