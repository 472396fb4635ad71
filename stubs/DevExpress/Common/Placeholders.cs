// Stand-in for DevExpress: a namespace the program names only in a using (no type of it is used).
// It holds one internal placeholder so the using resolves.
namespace DevExpress.XtraRichEdit.Layout { internal static class NamespacePlaceholder { } }
