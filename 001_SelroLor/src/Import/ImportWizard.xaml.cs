/*
 * Hosts the import wizard window. It creates one WizardParameters for the chosen import target and
 * opens StartPage in the navigation frame with it. That same parameters object is handed on from
 * page to page, and PreviewDataPage reads its source kind, file path, delimiter and Excel tab name
 * to load the data.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using SelroLor.Import.Localization;

namespace SelroLor.Import
{
    public partial class ImportWizard : DXWindow
    {
        private readonly WizardParameters parameters;

        public ImportWizard(WizardImportTarget importTarget)
        {
            this.Title = ImportPagesResource.ImportWizard;
            this.InitializeComponent();
            // Only the target is known here; the source kind, path, delimiter and tab name stay
            // unset until something assigns them on this object.
            this.parameters = new WizardParameters(importTarget);
            var referencer = new StartPage(this.parameters);
            _NavigationFrame.Navigate(referencer);
        }
    }

    public class WizardParameters
    {
        public WizardParameters(WizardImportTarget pImportType, WizardImportSource pImportSource)
        {
            this.ImportType = pImportType;
            this.ImportSource = pImportSource;
        }

        public WizardParameters(WizardImportTarget pImportType)
        {
            this.ImportType = pImportType;
        }

        public WizardImportTarget ImportType { get; set; }
        public WizardImportSource ImportSource { get; set; }
        public string FilePath { get; set; }
        public string Delimiter { get; set; }
        public string ExcelTabName { get; set; }
    }

    public class WizardReturnEventArgs
    {
        public WizardResult Result;

        public WizardReturnEventArgs(WizardResult wizardResult)
        {
            this.Result = wizardResult;
        }
    }
}
