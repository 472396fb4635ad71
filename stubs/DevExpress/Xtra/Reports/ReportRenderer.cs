// Stand-in for DevExpress's report renderer: lays a report's bands out over its data into pages.
// Margin bands print on every page, the report header once, group headers and footers around each
// group of rows, the detail band for each row and, after it, each detail report over the row's data
// member. Controls take their values from their expression bindings (or the mail-merge fields in
// their text); labels grow and shrink with their text and push the controls below them. The pages
// hold positioned text, lines and images in points, which the PDF export, the preview and printing
// draw.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DevExpress.Data.Filtering;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    internal struct FontSpec
    {
        public string Family;
        public float Size;
        public bool Bold;
        public bool Italic;
        public bool Underline;
    }

    internal abstract class PageItem
    {
        /// <summary>Position and size on the page, in points.</summary>
        public RectangleF Bounds;
    }

    internal sealed class TextItem : PageItem
    {
        public List<string> Lines;
        public FontSpec Font;
        public float LineHeight;
        public Color ForeColor;
        public Color BackColor;
        public TextAlignment Alignment;
        /// <summary>The area inside the padding.</summary>
        public RectangleF TextBounds;
    }

    /// <summary>A line from the top left to the bottom right corner of its bounds (a report's lines have no height).</summary>
    internal sealed class LineItem : PageItem
    {
        public float Width;
        public Color Color;
    }

    internal sealed class ImageItem : PageItem
    {
        public byte[] Png;
        public ImageSizeMode Sizing;
    }

    internal sealed class RenderedPage
    {
        public float Width;
        public float Height;
        public List<PageItem> Items = new List<PageItem>();
    }

    internal sealed class ReportRenderer
    {
        private const float Epsilon = 0.01F;
        private static readonly Regex MailMergeField = new Regex(@"\[([^\[\]!]+)(?:!([^\[\]]*))?\]");
        private static readonly IComparer<object> ValueComparer = Comparer<object>.Create(CriteriaEvaluator.Compare);

        private readonly XtraReport _report;
        private readonly float _pointsPerUnit;
        private readonly List<RenderedPage> _pages = new List<RenderedPage>();
        private readonly List<(GroupHeaderBand Band, RowScope Scope)> _repeatHeaders = new List<(GroupHeaderBand, RowScope)>();
        private RenderedPage _page;
        private float _y;
        private float _contentTop;
        private float _contentBottom;
        private RowScope _lastScope;
        private bool _printingRepeats;

        public ReportRenderer(XtraReport pReport)
        {
            _report = pReport;
            _pointsPerUnit = 72F / pReport.UnitsPerInch;
        }

        public List<RenderedPage> Render()
        {
            var vRows = Rows(_report.DataSource, _report.DataMember);
            PrintLevel(_report, vRows, null);
            if (_page == null)
                NewPage(new RowScope(null, vRows, null, _report.Parameters));
            FinishPage();
            return _pages;
        }

        #region data

        /// <summary>The rows of a data source, or of its member; no data source is one empty row.</summary>
        private static IList<object> Rows(object pDataSource, string pDataMember)
        {
            if (pDataSource == null)
                return new object[] { null };
            var vSource = pDataSource;
            if (!string.IsNullOrEmpty(pDataMember))
            {
                if (!RowScope.TryGetPath(vSource, pDataMember, out var vMember))
                {
                    var vFirst = ToList(vSource).FirstOrDefault();
                    RowScope.TryGetPath(vFirst, pDataMember, out vMember);
                }
                vSource = vMember;
            }
            return ToList(vSource);
        }

        private static IList<object> ToList(object pSource)
        {
            if (pSource is IListSource vListSource)
                pSource = vListSource.GetList();
            if (pSource == null)
                return new List<object>();
            if (pSource is IEnumerable vEnumerable && !(pSource is string))
                return vEnumerable.Cast<object>().ToList();
            return new List<object> { pSource };
        }

        private IList<object> MemberRows(XtraReportBase pDetailReport, RowScope pScope)
        {
            if (pDetailReport.DataSource != null)
                return Rows(pDetailReport.DataSource, pDetailReport.DataMember);
            if (string.IsNullOrEmpty(pDetailReport.DataMember))
                return new List<object> { pScope.Row };
            return ToList(pScope.GetField(pDetailReport.DataMember));
        }

        private RowScope Scope(object pRow, IList<object> pRows, RowScope pParent)
        {
            return new RowScope(pRow, pRows, pParent, _report.Parameters);
        }

        private IList<object> Sort(IList<object> pRows, IEnumerable<GroupField> pFields, RowScope pParent)
        {
            IOrderedEnumerable<object> vSorted = null;
            foreach (var vField in pFields.Where(pX => pX.SortOrder == XRColumnSortOrder.Ascending && !string.IsNullOrEmpty(pX.FieldName)))
            {
                var vName = vField.FieldName;
                Func<object, object> vKey = pRow => Scope(pRow, null, pParent).GetField(vName);
                vSorted = vSorted == null ? pRows.OrderBy(vKey, ValueComparer) : vSorted.ThenBy(vKey, ValueComparer);
            }
            return vSorted?.ToList() ?? pRows;
        }


        #endregion

        #region bands

        private void PrintLevel(XtraReportBase pLevel, IList<object> pRows, RowScope pParent)
        {
            var vBands = pLevel.Bands;
            var vLevels = vBands.OfType<GroupHeaderBand>().Select(pX => pX.Level)
                .Concat(vBands.OfType<GroupFooterBand>().Select(pX => pX.Level))
                .Distinct().OrderByDescending(pX => pX).ToList();
            var vGroupFields = vLevels.SelectMany(pLevelNo => vBands.OfType<GroupHeaderBand>().Where(pX => pX.Level == pLevelNo).SelectMany(pX => pX.GroupFields));
            var vDetail = vBands.OfType<DetailBand>().FirstOrDefault();
            var vRows = Sort(pRows, vGroupFields.Concat(vDetail?.SortFields ?? Enumerable.Empty<GroupField>()).ToList(), pParent);

            PrintBand(vBands.OfType<ReportHeaderBand>().FirstOrDefault(), Scope(vRows.FirstOrDefault(), vRows, pParent));
            if (vRows.Count == 0)
            {
                for (var vI = 0; vI < pLevel.ReportPrintOptions.DetailCountOnEmptyDataSource; vI++)
                    PrintDetail(pLevel, null, pParent);
            }
            else
            {
                PrintGroups(pLevel, vLevels, 0, vRows, pParent);
            }
            PrintBand(vBands.OfType<ReportFooterBand>().FirstOrDefault(), Scope(vRows.LastOrDefault(), vRows, pParent));
        }

        private void PrintGroups(XtraReportBase pLevel, List<int> pLevels, int pIndex, IList<object> pRows, RowScope pParent)
        {
            if (pIndex == pLevels.Count)
            {
                foreach (var vRow in pRows)
                    PrintDetail(pLevel, vRow, pParent);
                return;
            }

            var vHeader = pLevel.Bands.OfType<GroupHeaderBand>().FirstOrDefault(pX => pX.Level == pLevels[pIndex]);
            var vFooter = pLevel.Bands.OfType<GroupFooterBand>().FirstOrDefault(pX => pX.Level == pLevels[pIndex]);
            var vFields = vHeader?.GroupFields.Select(pX => pX.FieldName).ToList() ?? new List<string>();

            var vGroups = new List<List<object>>();
            object[] vLastKey = null;
            foreach (var vRow in pRows)
            {
                var vScope = Scope(vRow, null, pParent);
                var vKey = vFields.Select(vScope.GetField).ToArray();
                if (vGroups.Count == 0 || !vKey.SequenceEqual(vLastKey))
                    vGroups.Add(new List<object>());
                vGroups[vGroups.Count - 1].Add(vRow);
                vLastKey = vKey;
            }

            foreach (var vGroup in vGroups)
            {
                var vHeaderScope = Scope(vGroup[0], vGroup, pParent);
                PrintBand(vHeader, vHeaderScope);
                var vRepeats = vHeader != null && vHeader.RepeatEveryPage;
                if (vRepeats)
                    _repeatHeaders.Add((vHeader, vHeaderScope));
                PrintGroups(pLevel, pLevels, pIndex + 1, vGroup, pParent);
                if (vRepeats)
                    _repeatHeaders.RemoveAt(_repeatHeaders.Count - 1);
                PrintBand(vFooter, Scope(vGroup[vGroup.Count - 1], vGroup, pParent));
            }
        }

        private void PrintDetail(XtraReportBase pLevel, object pRow, RowScope pParent)
        {
            var vScope = Scope(pRow, new[] { pRow }, pParent);
            PrintBand(pLevel.Bands.OfType<DetailBand>().FirstOrDefault(), vScope);
            foreach (var vDetailReport in pLevel.Bands.OfType<DetailReportBand>().OrderBy(pX => pX.Level).ToList())
            {
                if (!IsVisible(vDetailReport, vScope))
                    continue;
                PrintLevel(vDetailReport, MemberRows(vDetailReport, vScope), vScope);
            }
        }

        private static bool IsVisible(XRControl pControl, RowScope pScope)
        {
            var vVisible = pControl.Visible;
            foreach (var vBinding in pControl.ExpressionBindings.Where(pX => pX.PropertyName == "Visible"))
            {
                var vValue = CriteriaEvaluator.Evaluate(vBinding.Expression, pScope);
                if (vValue != CriteriaEvaluator.Unset)
                    vVisible = CriteriaEvaluator.IsTrue(vValue);
            }
            return vVisible;
        }

        private void PrintBand(Band pBand, RowScope pScope)
        {
            if (pBand == null || !IsVisible(pBand, pScope))
                return;
            var vItems = LayoutBand(pBand, pScope, out var vHeight);
            if (vHeight <= Epsilon && vItems.Count == 0)
                return;
            if (_page == null)
                NewPage(pScope);
            else if (_y + vHeight > _contentBottom + Epsilon && _y > _contentTop + Epsilon && !_printingRepeats)
            {
                NewPage(pScope);
            }
            Place(vItems, _y);
            _y += vHeight;
            _lastScope = pScope;
        }

        private void NewPage(RowScope pScope)
        {
            FinishPage();
            var vMargins = _report.Margins;
            _page = new RenderedPage { Width = _report.PageWidth * _pointsPerUnit, Height = _report.PageHeight * _pointsPerUnit };
            _pages.Add(_page);
            _contentTop = (vMargins?.Top ?? 0) * _pointsPerUnit;
            _contentBottom = _page.Height - (vMargins?.Bottom ?? 0) * _pointsPerUnit;
            _lastScope = pScope;

            var vTop = _report.Bands.OfType<TopMarginBand>().FirstOrDefault();
            if (vTop != null && IsVisible(vTop, pScope))
                Place(LayoutBand(vTop, pScope, out _), 0);
            _y = _contentTop;

            if (_printingRepeats)
                return;
            _printingRepeats = true;
            try
            {
                foreach (var vRepeat in _repeatHeaders.ToList())
                    PrintBand(vRepeat.Band, vRepeat.Scope);
            }
            finally
            {
                _printingRepeats = false;
            }
        }

        private void FinishPage()
        {
            if (_page == null)
                return;
            var vBottom = _report.Bands.OfType<BottomMarginBand>().FirstOrDefault();
            if (vBottom != null && IsVisible(vBottom, _lastScope))
                Place(LayoutBand(vBottom, _lastScope, out _), _contentBottom);
        }

        private void Place(List<PageItem> pItems, float pTop)
        {
            var vLeft = (_report.Margins?.Left ?? 0) * _pointsPerUnit;
            foreach (var vItem in pItems)
            {
                vItem.Bounds.Offset(vLeft, pTop);
                if (vItem is TextItem vText)
                    vText.TextBounds.Offset(vLeft, pTop);
                _page.Items.Add(vItem);
            }
        }

        #endregion

        #region controls

        /// <summary>
        /// Lays out the band's controls relative to its top. A control that grows or shrinks moves
        /// the controls right below it: each control keeps its distance to the controls directly
        /// above it (those that no other control between them hides within their common width)
        /// and takes the lowest place that leaves. The band keeps the space below its lowest control.
        /// </summary>
        private List<PageItem> LayoutBand(Band pBand, RowScope pScope, out float pHeight)
        {
            var vEntries = pBand.Controls
                .Select(pControl => LayoutControl(pControl, pScope))
                .Where(pX => pX != null)
                .OrderBy(pX => pX.Top).ThenBy(pX => pX.Bottom).ToList();

            foreach (var vEntry in vEntries)
            {
                var vAbove = vEntries.TakeWhile(pX => pX != vEntry)
                    .Where(pX => pX.Bottom <= vEntry.Top + Epsilon && Overlaps(pX, vEntry.Left, vEntry.Right))
                    .ToList();
                var vDirect = vAbove.Where(pA => !vAbove.Any(pB => pB != pA && pB.Top >= pA.Bottom - Epsilon
                    && pB.Left <= Math.Max(pA.Left, vEntry.Left) + Epsilon && pB.Right >= Math.Min(pA.Right, vEntry.Right) - Epsilon)).ToList();
                if (vDirect.Count > 0)
                    vEntry.Shift = vDirect.Max(pA => pA.NewBottom + vEntry.Top - pA.Bottom) - vEntry.Top;
            }

            var vBandHeight = pBand.HeightF * _pointsPerUnit;
            pHeight = vEntries.Count == 0 ? vBandHeight
                : vEntries.Max(pX => pX.NewBottom) + Math.Max(0, vBandHeight - vEntries.Max(pX => pX.Bottom));
            var vItems = new List<PageItem>();
            foreach (var vEntry in vEntries.Where(pX => pX.Item != null))
            {
                vEntry.Item.Bounds.Offset(0, vEntry.Shift);
                if (vEntry.Item is TextItem vText)
                    vText.TextBounds.Offset(0, vEntry.Shift);
                vItems.Add(vEntry.Item);
            }
            pHeight = Math.Max(0, pHeight);
            return vItems;
        }

        private static bool Overlaps(Entry pEntry, float pLeft, float pRight)
        {
            return pEntry.Left < pRight - Epsilon && pLeft < pEntry.Right - Epsilon;
        }

        private sealed class Entry
        {
            public PageItem Item;
            public float Left;
            public float Top;
            public float Right;
            public float Bottom;
            public float NewHeight;
            public float Shift;

            /// <summary>The bottom after growing, shrinking and moving.</summary>
            public float NewBottom => Top + Shift + NewHeight;
        }

        private Entry LayoutControl(XRControl pControl, RowScope pScope)
        {
            var vLeft = pControl.LocationFloat.X * _pointsPerUnit;
            var vTop = pControl.LocationFloat.Y * _pointsPerUnit;
            var vWidth = pControl.SizeF.Width * _pointsPerUnit;
            var vHeight = pControl.SizeF.Height * _pointsPerUnit;
            var vEntry = new Entry { Left = vLeft, Top = vTop, Right = vLeft + vWidth, Bottom = vTop + vHeight, NewHeight = vHeight };
            var vBounds = new RectangleF(vLeft, vTop, vWidth, vHeight);

            // Values of the expression bindings; "?" leaves a property as it is.
            var vVisible = pControl.Visible;
            var vFont = ToSpec(pControl.EffectiveFont);
            var vFore = Color.Black;
            var vBack = pControl.BackColor;
            object vBoundText = null;
            var vHasTextBinding = false;
            foreach (var vBinding in pControl.ExpressionBindings)
            {
                var vValue = CriteriaEvaluator.Evaluate(vBinding.Expression, pScope);
                if (vValue == CriteriaEvaluator.Unset)
                    continue;
                switch (vBinding.PropertyName)
                {
                    case "Text":
                    case "Rtf":
                        vBoundText = vValue;
                        vHasTextBinding = true;
                        break;
                    case "Visible": vVisible = CriteriaEvaluator.IsTrue(vValue); break;
                    case "ForeColor": vFore = ToColor(vValue, vFore); break;
                    case "BackColor": vBack = ToColor(vValue, vBack); break;
                    case "Font.Name": vFont.Family = Convert.ToString(vValue, CultureInfo.InvariantCulture); break;
                    case "Font.Size": vFont.Size = Convert.ToSingle(vValue, CultureInfo.InvariantCulture); break;
                    case "Font.Bold": vFont.Bold = CriteriaEvaluator.IsTrue(vValue); break;
                    case "Font.Italic": vFont.Italic = CriteriaEvaluator.IsTrue(vValue); break;
                    case "Font.Underline": vFont.Underline = CriteriaEvaluator.IsTrue(vValue); break;
                }
            }

            if (!vVisible)
            {
                if (pControl.CanShrink)
                    vEntry.NewHeight = 0;
                return vEntry;
            }

            switch (pControl)
            {
                case XRLabel vLabel:
                    if (vHasTextBinding && IsEmpty(vBoundText) && vLabel.ProcessNullValues == ValueSuppressType.SuppressAndShrink)
                    {
                        vEntry.NewHeight = 0;
                        return vEntry;
                    }
                    var vText = vHasTextBinding
                        ? CriteriaEvaluator.Format(vBoundText, vLabel.TextFormatString)
                        : MailMerge(vLabel.Text, vLabel.TextFormatString, pScope);
                    if (!vLabel.Multiline)
                        vText = vText.Replace("\r\n", " ").Replace('\n', ' ');
                    vEntry.Item = LayoutText(vEntry, pControl, vBounds, vText, vLabel.WordWrap, vFont, vFore, vBack);
                    break;
                case XRRichText vRichText:
                    var vRtf = vHasTextBinding ? Convert.ToString(vBoundText, CultureInfo.CurrentCulture) : vRichText.SerializableRtfString;
                    vEntry.Item = LayoutText(vEntry, pControl, vBounds, RtfText.ToPlainText(vRtf), true, vFont, vFore, vBack);
                    break;
                case XRPictureBox vPicture:
                    var vPng = ToPng(vPicture.Image);
                    if (vPng != null)
                        vEntry.Item = new ImageItem { Bounds = vBounds, Png = vPng, Sizing = vPicture.Sizing };
                    break;
                case XRLine vLine:
                    var vMiddle = vTop + vHeight / 2;
                    vEntry.Item = new LineItem
                    {
                        Bounds = new RectangleF(vLeft, vMiddle, vWidth, 0),
                        // Line width in pixels at 96 per inch.
                        Width = Math.Max(vLine.LineWidth, 1F) * 0.75F,
                        Color = vFore
                    };
                    break;
            }
            return vEntry;
        }

        private TextItem LayoutText(Entry pEntry, XRControl pControl, RectangleF pBounds, string pText, bool pWordWrap, FontSpec pFont, Color pFore, Color pBack)
        {
            var vPadding = pControl.Padding;
            var vPaddingScale = 72F / (vPadding.Dpi > 0 ? vPadding.Dpi : _report.UnitsPerInch);
            var vPadLeft = vPadding.Left * vPaddingScale;
            var vPadRight = vPadding.Right * vPaddingScale;
            var vPadTop = vPadding.Top * vPaddingScale;
            var vPadBottom = vPadding.Bottom * vPaddingScale;
            var vInnerWidth = Math.Max(1F, pBounds.Width - vPadLeft - vPadRight);

            var vLines = TextMeasurer.Wrap(pText ?? string.Empty, pFont, vInnerWidth, pWordWrap);
            var vLineHeight = TextMeasurer.LineHeight(pFont);
            var vNeeded = vLines.Count == 0 ? 0 : vLines.Count * vLineHeight + vPadTop + vPadBottom;
            var vHeight = pBounds.Height;
            if (pControl.CanGrow && vNeeded > vHeight)
                vHeight = vNeeded;
            if (pControl.CanShrink && vNeeded < vHeight)
                vHeight = vNeeded;
            pEntry.NewHeight = vHeight;
            pBounds.Height = vHeight;
            return new TextItem
            {
                Bounds = pBounds,
                TextBounds = new RectangleF(pBounds.X + vPadLeft, pBounds.Y + vPadTop, vInnerWidth, Math.Max(0, vHeight - vPadTop - vPadBottom)),
                Lines = vLines,
                Font = pFont,
                LineHeight = vLineHeight,
                ForeColor = pFore,
                BackColor = pBack,
                Alignment = pControl.TextAlignment
            };
        }

        private static bool IsEmpty(object pValue)
        {
            return pValue == null || pValue is string vString && vString.Length == 0;
        }

        /// <summary>Replaces [Field] and [Field!format] in a label's own text by the row's values.</summary>
        private static string MailMerge(string pText, string pFormat, RowScope pScope)
        {
            if (string.IsNullOrEmpty(pText))
                return string.Empty;
            var vFieldCount = MailMergeField.Matches(pText).Count;
            return MailMergeField.Replace(pText, pMatch =>
            {
                var vValue = pScope.GetField(pMatch.Groups[1].Value.Trim());
                if (pMatch.Groups[2].Success)
                    return CriteriaEvaluator.Format(vValue, pMatch.Groups[2].Value);
                // A label's format string applies to its one field.
                return CriteriaEvaluator.Format(vValue, vFieldCount == 1 && pText == pMatch.Value ? pFormat : null);
            });
        }

        private static FontSpec ToSpec(Font pFont)
        {
            if (pFont == null)
                return new FontSpec { Family = "Arial", Size = 10F };
            return new FontSpec
            {
                Family = pFont.Name,
                Size = pFont.SizeInPoints,
                Bold = pFont.Bold,
                Italic = pFont.Italic,
                Underline = pFont.Underline
            };
        }

        private static Color ToColor(object pValue, Color pDefault)
        {
            if (pValue is Color vColor)
                return vColor;
            var vName = Convert.ToString(pValue, CultureInfo.InvariantCulture);
            if (string.IsNullOrWhiteSpace(vName))
                return pDefault;
            if (vName.StartsWith("#") && int.TryParse(vName.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var vArgb))
                return Color.FromArgb(vName.Length <= 7 ? unchecked((int)0xFF000000) | vArgb : vArgb);
            var vNamed = Color.FromName(vName);
            return vNamed.IsKnownColor ? vNamed : pDefault;
        }

        /// <summary>The image as PNG; null where no image is set or it can't be read.</summary>
        internal static byte[] ToPng(Image pImage)
        {
            if (pImage == null)
                return null;
            try
            {
                using (var vStream = new MemoryStream())
                {
                    pImage.Save(vStream, System.Drawing.Imaging.ImageFormat.Png);
                    return vStream.ToArray();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion
    }
}
