// Stand-in for DevExpress: namespaces the program names only in usings (no type of them is used).
// Each holds one internal placeholder so the using resolves.
namespace DevExpress.Office.Utils { internal static class NamespacePlaceholder { } }
namespace DevExpress.Spreadsheet { internal static class NamespacePlaceholder { } }
namespace DevExpress.SpreadsheetSource { internal static class NamespacePlaceholder { } }
namespace DevExpress.XtraRichEdit { internal static class NamespacePlaceholder { } }
namespace DevExpress.XtraRichEdit.Layout { internal static class NamespacePlaceholder { } }
namespace DevExpress.XtraSpellChecker.Native { internal static class NamespacePlaceholder { } }
namespace DevExpress.Xpf.Ribbon { internal static class NamespacePlaceholder { } }
namespace DevExpress.Xpf.Editors.Helpers { internal static class NamespacePlaceholder { } }
namespace DevExpress.Xpf.PivotGrid.PivotGridUICustomization.CustomExcelPredicates { internal static class NamespacePlaceholder { } }
