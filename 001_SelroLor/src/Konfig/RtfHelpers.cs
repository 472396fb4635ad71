using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.XtraRichEdit.API.Native;

namespace SelroLor.Konfig
{
    /// <summary>
    /// Builds, reads and fills the RTF texts that documents, templates and settings store.
    /// </summary>
    public static class RtfHelpers
    {
        /// <summary>
        /// A property name with its formatted value, as a [Name] placeholder is replaced by.
        /// </summary>
        public class NameValue
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// Whether the text is RTF, i.e. starts with "{\rtf".
        /// </summary>
        public static bool IsRtfText(string pText)
        {
            return pText != null && pText.TrimStart().StartsWith(@"{\rtf", StringComparison.Ordinal);
        }

        /// <summary>
        /// An RTF document holding pText in one font and size, each line a paragraph with the
        /// given alignment.
        /// </summary>
        public static string RtfText(string pText, ParagraphAlignment pAlignment, string pFontName, int pFontSize)
        {
            string vAlign;
            switch (pAlignment)
            {
                case ParagraphAlignment.Center: vAlign = @"\qc"; break;
                case ParagraphAlignment.Right: vAlign = @"\qr"; break;
                case ParagraphAlignment.Justify: vAlign = @"\qj"; break;
                default: vAlign = @"\ql"; break;
            }

            var vLines = (pText ?? string.Empty).Replace("\r\n", "\n").Split('\n');
            return $@"{{\rtf1\ansi\deff0{{\fonttbl{{\f0 {Escape(pFontName)};}}}}\pard{vAlign}\f0\fs{pFontSize * 2} "
                   + string.Join(@"\par ", vLines.Select(Escape)) + @"\par}";
        }

        /// <summary>
        /// Replaces the [Name] placeholders of an RTF text by the formatted values of the objects'
        /// properties of that name, the first object first, as Helpers.ReplaceText does for plain
        /// text; the values are written as RTF. Unknown placeholders stay.
        /// </summary>
        public static string ReplaceRtf(string pRtf, params object[] pObjectList)
        {
            var vValues = new Dictionary<string, string>();
            foreach (var vObject in pObjectList.Where(pX => pX != null))
            {
                foreach (var vProperty in vObject.GetType().GetProperties().Where(pX => pX.GetIndexParameters().Length == 0))
                {
                    if (!vValues.ContainsKey(vProperty.Name))
                    {
                        vValues.Add(vProperty.Name, Escape(vProperty.GetValue(vObject, null).ToFormatString()));
                    }
                }
            }

            return Regex.Replace(pRtf.ToNullString(), @"\[(\w*)\]", pMatch => vValues.TryGetValue(pMatch.Groups[1].Value, out var vValue) ? vValue : pMatch.Value);
        }

        /// <summary>
        /// The text of an RTF document without its markup: paragraphs and line breaks become new
        /// lines, font, colour and style tables are left out. Text that is not RTF is returned as
        /// it is.
        /// </summary>
        public static string GetPlainTextFromRtf(string pRtf)
        {
            if (!IsRtfText(pRtf))
            {
                return pRtf;
            }

            var vText = new StringBuilder();
            // depth at which a skipped destination (font table, \* group ...) began, or -1
            var vSkipFrom = -1;
            var vDepth = 0;
            var vSkipChars = 0;
            for (var vI = 0; vI < pRtf.Length; vI++)
            {
                var vC = pRtf[vI];
                if (vC == '{')
                {
                    vDepth++;
                }
                else if (vC == '}')
                {
                    if (vDepth-- == vSkipFrom)
                    {
                        vSkipFrom = -1;
                    }
                }
                else if (vC == '\\')
                {
                    vI++;
                    if (vI >= pRtf.Length)
                    {
                        break;
                    }

                    var vNext = pRtf[vI];
                    if (vNext == '\\' || vNext == '{' || vNext == '}')
                    {
                        Append(vText, vNext, vSkipFrom, ref vSkipChars);
                    }
                    else if (vNext == '\'')
                    {
                        var vCode = int.Parse(pRtf.Substring(vI + 1, 2), NumberStyles.HexNumber);
                        Append(vText, Encoding.Latin1.GetString(new[] { (byte)vCode })[0], vSkipFrom, ref vSkipChars);
                        vI += 2;
                    }
                    else if (vNext == '*')
                    {
                        vSkipFrom = vSkipFrom < 0 ? vDepth : vSkipFrom;
                    }
                    else if (char.IsLetter(vNext))
                    {
                        var vStart = vI;
                        while (vI < pRtf.Length && char.IsLetter(pRtf[vI])) vI++;
                        var vWord = pRtf.Substring(vStart, vI - vStart);
                        var vNumStart = vI;
                        if (vI < pRtf.Length && pRtf[vI] == '-') vI++;
                        while (vI < pRtf.Length && char.IsDigit(pRtf[vI])) vI++;
                        var vNumber = pRtf.Substring(vNumStart, vI - vNumStart);
                        // a space ends the control word and belongs to it
                        if (vI >= pRtf.Length || pRtf[vI] != ' ') vI--;

                        switch (vWord)
                        {
                            case "par":
                            case "line":
                                Append(vText, '\n', vSkipFrom, ref vSkipChars);
                                break;
                            case "tab":
                                Append(vText, '\t', vSkipFrom, ref vSkipChars);
                                break;
                            case "u":
                                Append(vText, (char)(short)int.Parse(vNumber), vSkipFrom, ref vSkipChars);
                                // the character after \uN stands in for readers without Unicode
                                vSkipChars = 1;
                                break;
                            case "fonttbl":
                            case "colortbl":
                            case "stylesheet":
                            case "info":
                            case "pict":
                            case "header":
                            case "footer":
                                vSkipFrom = vSkipFrom < 0 ? vDepth : vSkipFrom;
                                break;
                        }
                    }
                }
                else if (vC != '\r' && vC != '\n')
                {
                    Append(vText, vC, vSkipFrom, ref vSkipChars);
                }
            }

            return vText.ToString().TrimEnd('\n').Replace("\n", Environment.NewLine);
        }

        private static void Append(StringBuilder pText, char pChar, int pSkipFrom, ref int pSkipChars)
        {
            if (pSkipChars > 0)
            {
                pSkipChars--;
            }
            else if (pSkipFrom < 0)
            {
                pText.Append(pChar);
            }
        }

        /// <summary>
        /// Writes text as RTF: the markup characters escaped, other than ASCII as \uN.
        /// </summary>
        private static string Escape(string pText)
        {
            var vResult = new StringBuilder();
            foreach (var vC in pText ?? string.Empty)
            {
                if (vC == '\\' || vC == '{' || vC == '}') vResult.Append('\\').Append(vC);
                else if (vC > 127) vResult.Append(@"\u").Append((short)vC).Append('?');
                else if (vC == '\n') vResult.Append(@"\line ");
                else if (vC != '\r') vResult.Append(vC);
            }

            return vResult.ToString();
        }
    }
}
