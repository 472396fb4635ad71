using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;
using SelroLor.SubControls;

namespace SelroLor.UserControls
{
    /// <summary>
    /// The view MainWindow shows at start and for ControlType.StartControl: the monthly figures of
    /// the cached documents and the invoice totals by status. A click on a month opens those
    /// documents through ShowControl.
    /// </summary>
    public partial class StartUserControl
    {
        public event ShowEventHandler ShowControl;

        public StartUserControl()
        {
            InitializeComponent();
        }

        public Task Init()
        {
            DataBindUi();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Recalculates both parts from AppData's documents, e.g. after an import refreshed them.
        /// </summary>
        public void DataBindUi()
        {
            try
            {
                monatsStatistikUc.DataContext = AppData.DokumentList;
                monatsStatistikUc.DataBind(AppData.DokumentList);
                umsatzStatusUc.CalculateAndDisplaySummen(AppData.DokumentList.Where(pX => pX.Typ == (int)DokumentTyp.Rechnung && pX.Status != (int)DokumentStatus.Deleted).ToList());
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        private void MonatsStatistikOpenDokuments(object pSender, RoutedEventArgs pE)
        {
            ShowControl?.Invoke(this, new ShowEventsArgs
            {
                ControlType = monatsStatistikUc.SelectedControlType,
                Action = ControlAction.ActionAlle,
                SelectedStartDate = monatsStatistikUc.SelectedStartDate,
                SelectedEndDate = monatsStatistikUc.SelectedEndDate,
                DokumentStatus = monatsStatistikUc.SelectedDokumentStatus
            });
        }
    }
}
