// Stand-in for DevExpress's report renderer: measures and wraps report text with PDFsharp, and
// gives PDFsharp the machine's installed TrueType fonts (found by the family names inside the
// font files), so that layout, PDF export and preview use the same metrics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace DevExpress.XtraReports.UI
{
    internal static class TextMeasurer
    {
        private static readonly object Lock = new object();
        private static readonly Dictionary<FontSpec, XFont> Fonts = new Dictionary<FontSpec, XFont>();
        private static XGraphics _measureContext;

        public static XFont GetFont(FontSpec pFont)
        {
            lock (Lock)
            {
                InstalledFontResolver.Install();
                if (!Fonts.TryGetValue(pFont, out var vFont))
                {
                    var vStyle = XFontStyleEx.Regular;
                    if (pFont.Bold)
                        vStyle |= XFontStyleEx.Bold;
                    if (pFont.Italic)
                        vStyle |= XFontStyleEx.Italic;
                    if (pFont.Underline)
                        vStyle |= XFontStyleEx.Underline;
                    vFont = new XFont(string.IsNullOrEmpty(pFont.Family) ? "Arial" : pFont.Family, pFont.Size > 0 ? pFont.Size : 10, vStyle);
                    Fonts[pFont] = vFont;
                }
                return vFont;
            }
        }

        public static float LineHeight(FontSpec pFont)
        {
            return (float)GetFont(pFont).GetHeight();
        }

        public static float Width(string pText, FontSpec pFont)
        {
            var vFont = GetFont(pFont);
            lock (Lock)
            {
                _measureContext ??= XGraphics.CreateMeasureContext(new XSize(10000, 10000), XGraphicsUnit.Point, XPageDirection.Downwards);
                return (float)_measureContext.MeasureString(pText, vFont).Width;
            }
        }

        /// <summary>Splits text into lines: at its line breaks and, with word wrap, where a line gets wider than the width.</summary>
        public static List<string> Wrap(string pText, FontSpec pFont, float pWidth, bool pWordWrap)
        {
            var vLines = new List<string>();
            if (string.IsNullOrEmpty(pText))
                return vLines;
            foreach (var vParagraph in pText.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\t", "    ").Split('\n'))
            {
                if (!pWordWrap || Width(vParagraph, pFont) <= pWidth)
                {
                    vLines.Add(vParagraph);
                    continue;
                }
                var vLine = new StringBuilder();
                foreach (var vWord in vParagraph.Split(' '))
                {
                    var vCandidate = vLine.Length == 0 ? vWord : vLine + " " + vWord;
                    if (Width(vCandidate, pFont) <= pWidth)
                    {
                        vLine.Clear().Append(vCandidate);
                        continue;
                    }
                    if (vLine.Length > 0)
                        vLines.Add(vLine.ToString());
                    vLine.Clear();
                    // A word wider than the line is broken between characters.
                    foreach (var vChar in vWord)
                    {
                        if (vLine.Length > 0 && Width(vLine.ToString() + vChar, pFont) > pWidth)
                        {
                            vLines.Add(vLine.ToString());
                            vLine.Clear();
                        }
                        vLine.Append(vChar);
                    }
                }
                vLines.Add(vLine.ToString());
            }
            return vLines;
        }
    }

    /// <summary>Resolves font families to the TrueType files installed on this machine.</summary>
    internal sealed class InstalledFontResolver : IFontResolver
    {
        private static readonly string[] FallbackFamilies = { "Arial", "Liberation Sans", "DejaVu Sans", "Helvetica", "Segoe UI" };
        private static bool _installed;

        /// <summary>(family in lower case, bold, italic) to file.</summary>
        private readonly Dictionary<(string, bool, bool), string> _faces = new Dictionary<(string, bool, bool), string>();
        private readonly Dictionary<string, byte[]> _data = new Dictionary<string, byte[]>();

        public static void Install()
        {
            if (_installed)
                return;
            _installed = true;
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new InstalledFontResolver();
        }

        private InstalledFontResolver()
        {
            foreach (var vFile in FontDirectories().Where(Directory.Exists)
                         .SelectMany(pDir => Directory.EnumerateFiles(pDir, "*.ttf", SearchOption.AllDirectories)))
            {
                var vNames = ReadNames(vFile);
                if (vNames == null)
                    continue;
                var vStyle = vNames.Value.SubFamily.ToLowerInvariant();
                var vKey = (vNames.Value.Family.ToLowerInvariant(), vStyle.Contains("bold"), vStyle.Contains("italic") || vStyle.Contains("oblique"));
                if (!_faces.ContainsKey(vKey))
                    _faces[vKey] = vFile;
            }
        }

        private static IEnumerable<string> FontDirectories()
        {
            var vHome = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            var vLocal = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return new[]
            {
                Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
                Path.Combine(vLocal, "Microsoft", "Windows", "Fonts"),
                "/usr/share/fonts", "/usr/local/share/fonts", "/Library/Fonts", "/System/Library/Fonts",
                Path.Combine(vHome, ".fonts"), Path.Combine(vHome, ".local", "share", "fonts")
            }.Where(pX => !string.IsNullOrEmpty(pX)).Distinct();
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            var vFamilies = new[] { familyName }.Concat(FallbackFamilies).Select(pX => pX.ToLowerInvariant()).ToList();
            foreach (var vFamily in vFamilies)
            {
                if (_faces.TryGetValue((vFamily, bold, italic), out var vExact))
                    return new FontResolverInfo(vExact);
                if (_faces.TryGetValue((vFamily, false, false), out var vRegular))
                    return new FontResolverInfo(vRegular, bold, italic);
            }
            var vAny = _faces.OrderBy(pX => pX.Key.Item2 || pX.Key.Item3).Select(pX => pX.Value).FirstOrDefault();
            return vAny == null ? null : new FontResolverInfo(vAny, bold, italic);
        }

        public byte[] GetFont(string faceName)
        {
            lock (_data)
            {
                if (!_data.TryGetValue(faceName, out var vBytes))
                    _data[faceName] = vBytes = File.ReadAllBytes(faceName);
                return vBytes;
            }
        }

        /// <summary>Family and subfamily from a TrueType file's name table; null for other files.</summary>
        private static (string Family, string SubFamily)? ReadNames(string pFile)
        {
            try
            {
                using (var vReader = new BinaryReader(File.OpenRead(pFile)))
                {
                    var vVersion = ReadUInt32(vReader);
                    if (vVersion != 0x00010000 && vVersion != 0x74727565)
                        return null;
                    var vTables = ReadUInt16(vReader);
                    vReader.BaseStream.Seek(6, SeekOrigin.Current);
                    for (var vI = 0; vI < vTables; vI++)
                    {
                        var vTag = Encoding.ASCII.GetString(vReader.ReadBytes(4));
                        ReadUInt32(vReader);
                        var vOffset = ReadUInt32(vReader);
                        ReadUInt32(vReader);
                        if (vTag == "name")
                            return ReadNameTable(vReader, vOffset);
                    }
                }
            }
            catch (Exception)
            {
                // Unreadable files are left out.
            }
            return null;
        }

        private static (string, string)? ReadNameTable(BinaryReader pReader, uint pOffset)
        {
            pReader.BaseStream.Seek(pOffset, SeekOrigin.Begin);
            ReadUInt16(pReader);
            var vCount = ReadUInt16(pReader);
            var vStringOffset = ReadUInt16(pReader);
            string vFamily = null, vSubFamily = null;
            for (var vI = 0; vI < vCount; vI++)
            {
                pReader.BaseStream.Seek(pOffset + 6 + vI * 12, SeekOrigin.Begin);
                var vPlatform = ReadUInt16(pReader);
                ReadUInt16(pReader);
                var vLanguage = ReadUInt16(pReader);
                var vNameId = ReadUInt16(pReader);
                var vLength = ReadUInt16(pReader);
                var vStart = ReadUInt16(pReader);
                if (vNameId > 2 || vNameId == 0 || !(vPlatform == 3 && vLanguage == 0x409 || vPlatform == 1 && vLanguage == 0))
                    continue;
                pReader.BaseStream.Seek(pOffset + vStringOffset + vStart, SeekOrigin.Begin);
                var vBytes = pReader.ReadBytes(vLength);
                var vName = vPlatform == 3 ? Encoding.BigEndianUnicode.GetString(vBytes) : Encoding.Latin1.GetString(vBytes);
                if (vNameId == 1 && (vFamily == null || vPlatform == 3))
                    vFamily = vName;
                if (vNameId == 2 && (vSubFamily == null || vPlatform == 3))
                    vSubFamily = vName;
            }
            return vFamily == null ? null : (vFamily, vSubFamily ?? "Regular");
        }

        private static ushort ReadUInt16(BinaryReader pReader)
        {
            var vBytes = pReader.ReadBytes(2);
            return (ushort)(vBytes[0] << 8 | vBytes[1]);
        }

        private static uint ReadUInt32(BinaryReader pReader)
        {
            var vBytes = pReader.ReadBytes(4);
            return (uint)(vBytes[0] << 24 | vBytes[1] << 16 | vBytes[2] << 8 | vBytes[3]);
        }
    }
}
