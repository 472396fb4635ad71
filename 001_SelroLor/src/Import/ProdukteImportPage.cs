using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Import.Localization;

namespace SelroLor.Import
{
    /// <summary>
    /// Last page of the product import: KundenImportPage's page and progress, running ProduktDal's
    /// import of the mapped rows.
    /// </summary>
    public class ProdukteImportPage : KundenImportPage
    {
        public ProdukteImportPage(DataTable pData, List<ImportFieldsMappingItem> pMappingList, bool? pClearOld, bool pIgnoreErrors, bool? pUpdateOld)
            : base(pData, pMappingList, pClearOld, pIgnoreErrors, pUpdateOld)
        {
            this.Title = ImportPagesResource.ImportWizard;
        }

        protected override async void nextButton_Click(object sender, RoutedEventArgs e)
        {
            await AppData.RefreshAsync(AppData.CacheToRefresh.Produkt);
            Window.GetWindow(this)?.Close();
        }

        protected override void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var vWorker = (BackgroundWorker)sender;
            try
            {
                if (this._clearOld.GetValueOrDefault(false))
                {
                    ProduktDal.RemoveOldValues(vWorker);
                }
                ProduktDal.CreateAndUpdateProdukts(e, this._data, vWorker, this._updateOld.GetValueOrDefault(false), this._mappingList, this._ignoreErrors);
            }
            catch (Exception ex)
            {
                vWorker.ReportProgress(0, new ImportState(0, 0, ex.ToString()));
            }
        }
    }
}
