using DevExpress.XtraSpellChecker;

namespace SelroLor.Konfig
{
    /// <summary>
    /// The one spell checker the rich-text editors share, in the program's culture.
    /// </summary>
    public static class RechtschreibChecker
    {
        public static SpellChecker Spellchecker { get; } = new SpellChecker { Culture = Constants.DefCul };
    }
}
