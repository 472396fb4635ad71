// Stand-in for DevExpress's report renderer: turns the RTF of a rich-text control into the plain
// text that the stand-in prints (paragraphs, line breaks, tabs, special and Unicode characters;
// formatting is dropped). Text that is not RTF is returned as it is.
using System.Collections.Generic;
using System.Text;

namespace DevExpress.XtraReports.UI
{
    internal static class RtfText
    {
        /// <summary>Destinations whose content is not document text.</summary>
        private static readonly HashSet<string> SkippedDestinations = new HashSet<string>
        {
            "fonttbl", "colortbl", "stylesheet", "info", "pict", "listtable", "listoverridetable", "rsidtbl",
            "themedata", "colorschememapping", "latentstyles", "datastore", "xmlnstbl", "generator", "filetbl",
            "revtbl", "header", "headerl", "headerr", "headerf", "footer", "footerl", "footerr", "footerf",
            "object", "fldinst", "bkmkstart", "bkmkend", "nonshppict", "mmathPr", "pgdsctbl"
        };

        public static string ToPlainText(string pRtf)
        {
            if (string.IsNullOrEmpty(pRtf) || !pRtf.TrimStart().StartsWith("{\\rtf"))
                return pRtf ?? string.Empty;

            var vText = new StringBuilder();
            var vSkipDepth = new Stack<bool>();
            var vSkipping = false;
            var vUnicodeSkip = 1;
            var vPendingSkip = 0;
            var vAnsi = Encoding.Latin1;
            var vI = 0;
            while (vI < pRtf.Length)
            {
                var vChar = pRtf[vI];
                if (vChar == '{')
                {
                    vSkipDepth.Push(vSkipping);
                    vI++;
                    continue;
                }
                if (vChar == '}')
                {
                    vSkipping = vSkipDepth.Count > 0 && vSkipDepth.Pop();
                    vI++;
                    continue;
                }
                if (vChar == '\r' || vChar == '\n')
                {
                    vI++;
                    continue;
                }
                if (vChar != '\\')
                {
                    if (vPendingSkip > 0)
                        vPendingSkip--;
                    else if (!vSkipping)
                        vText.Append(vChar);
                    vI++;
                    continue;
                }

                // A control word, control symbol or escaped character.
                vI++;
                if (vI >= pRtf.Length)
                    break;
                var vNext = pRtf[vI];
                if (vNext == '\\' || vNext == '{' || vNext == '}')
                {
                    if (!vSkipping)
                        vText.Append(vNext);
                    vI++;
                    continue;
                }
                if (vNext == '\'')
                {
                    var vHex = vI + 3 <= pRtf.Length ? pRtf.Substring(vI + 1, 2) : "3f";
                    vI += 3;
                    if (vPendingSkip > 0)
                    {
                        vPendingSkip--;
                        continue;
                    }
                    if (!vSkipping && byte.TryParse(vHex, System.Globalization.NumberStyles.HexNumber, null, out var vByte))
                        vText.Append(vAnsi.GetString(new[] { vByte }));
                    continue;
                }
                if (vNext == '*')
                {
                    vSkipping = true;
                    vI++;
                    continue;
                }
                if (!char.IsLetter(vNext))
                {
                    if (vNext == '~' && !vSkipping)
                        vText.Append('\u00A0');
                    vI++;
                    continue;
                }

                var vStart = vI;
                while (vI < pRtf.Length && char.IsLetter(pRtf[vI]))
                    vI++;
                var vWord = pRtf.Substring(vStart, vI - vStart);
                var vParamStart = vI;
                if (vI < pRtf.Length && (pRtf[vI] == '-' || char.IsDigit(pRtf[vI])))
                {
                    vI++;
                    while (vI < pRtf.Length && char.IsDigit(pRtf[vI]))
                        vI++;
                }
                int.TryParse(pRtf.Substring(vParamStart, vI - vParamStart), out var vParam);
                if (vI < pRtf.Length && pRtf[vI] == ' ')
                    vI++;

                if (SkippedDestinations.Contains(vWord))
                {
                    vSkipping = true;
                    continue;
                }
                if (vSkipping)
                    continue;
                switch (vWord)
                {
                    case "par":
                    case "line":
                    case "sect":
                    case "page":
                    case "row":
                        vText.Append('\n');
                        break;
                    case "tab":
                    case "cell":
                        vText.Append('\t');
                        break;
                    case "uc":
                        vUnicodeSkip = vParam;
                        break;
                    case "u":
                        vText.Append((char)(vParam < 0 ? vParam + 65536 : vParam));
                        vPendingSkip = vUnicodeSkip;
                        break;
                    case "ansicpg":
                        try
                        {
                            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                            vAnsi = Encoding.GetEncoding(vParam);
                        }
                        catch (System.Exception)
                        {
                            vAnsi = Encoding.Latin1;
                        }
                        break;
                    case "emdash": vText.Append('\u2014'); break;
                    case "endash": vText.Append('\u2013'); break;
                    case "bullet": vText.Append('\u2022'); break;
                    case "lquote": vText.Append('\u2018'); break;
                    case "rquote": vText.Append('\u2019'); break;
                    case "ldblquote": vText.Append('\u201C'); break;
                    case "rdblquote": vText.Append('\u201D'); break;
                }
            }
            return vText.ToString().TrimEnd('\n');
        }
    }
}
