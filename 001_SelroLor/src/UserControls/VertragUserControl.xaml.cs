using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SelroLor.DAL;
using SelroLor.DAL.ViewItems;
using SelroLor.Forms;
using SelroLor.Forms.Localization;
using SelroLor.Konfig;
using UserControl = System.Windows.Controls.UserControl;

namespace SelroLor.UserControls
{
    /// <summary>
    /// The contract screen: the list of contracts (VertragsDal) with search and recycle bin, new
    /// and edit through VertragWindow, the price update, and billing the due contracts into
    /// invoices or offers, which open in the document screen.
    /// </summary>
    public partial class VertragUserControl : UserControl
    {
        private bool _isInit;
        private bool _showRecycleBin;

        public VertragUserControl()
        {
            InitializeComponent();
        }

        public event ShowEventHandler ShowControl
        {
            add => AddHandler(LoadControl, value);
            remove => RemoveHandler(LoadControl, value);
        }

        /// <summary>
        /// Bubbles up to the hosting window, which switches to the requested control.
        /// </summary>
        public static RoutedEvent LoadControl =
            EventManager.RegisterRoutedEvent("LoadControl", RoutingStrategy.Bubble,
                typeof(ShowEventHandler), typeof(VertragUserControl));

        public async Task Init(ShowEventsArgs pE)
        {
            try
            {
                if (!_isInit)
                {
                    deStichtag.EditValue = DateTime.Today;
                }
                if (_showRecycleBin)
                {
                    CloseRecycleBin();
                }
                _isInit = true;
                panelsDocumentGroup.SelectedTabIndex = 1;
                await DataBindAsync();

                // A contract opened by its ID (Helpers.GetUserControlName(DokumentTyp.Vertrag))
                // opens in its window.
                if (pE.Action == ControlAction.ActionOpen)
                {
                    var vVertrag = ((List<VertragViewItem>)mainDataGrid.ItemsSource).FirstOrDefault(pX => pX.ID == pE.OpenId);
                    if (vVertrag != null)
                    {
                        mainDataGrid.SelectedItem = vVertrag;
                        await EditAsync(vVertrag);
                    }
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private async Task DataBindAsync()
        {
            var vSearch = tbSearchGrid.Text;
            mainDataGrid.ItemsSource = await Task.Run(() => VertragsDal.Read(vSearch, _showRecycleBin));
        }

        private List<VertragViewItem> GetSelectedItems()
        {
            var vSelectedItems = mainDataGrid.SelectedItems.Cast<VertragViewItem>().ToList();
            if (vSelectedItems.Count == 0 && mainDataGrid.CurrentItem is VertragViewItem vCurrent)
            {
                vSelectedItems.Add(vCurrent);
            }
            return vSelectedItems;
        }

        #region search and navigation

        private async void TbSearchEditValueChanged(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (_isInit)
                {
                    await DataBindAsync();
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        private void BtnSearchAlleClick(object pSender, RoutedEventArgs pE)
        {
            // Clearing the search box rebinds through TbSearchEditValueChanged.
            tbSearchGrid.Text = string.Empty;
        }

        private async void PanelsDocumentGroupSelectedItemChanged(object pSender, DevExpress.Xpf.Docking.Base.SelectedItemChangedEventArgs pE)
        {
            try
            {
                if (!_isInit || panelsDocumentGroup.SelectedTabIndex != 0)
                {
                    return;
                }

                if (_showRecycleBin)
                {
                    // In the recycle bin the first tab reads "back" and closes the bin.
                    CloseRecycleBin();
                    panelsDocumentGroup.SelectedTabIndex = 1;
                    await DataBindAsync();
                }
                else
                {
                    RaiseEvent(new ShowEventsArgs { ControlType = ControlType.StartControl, RoutedEvent = LoadControl });
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        #endregion

        #region new, edit, delete

        private async void BtnNewClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vWindow = new VertragWindow { Owner = Window.GetWindow(this) };
                await vWindow.GenerateNew();
                vWindow.ShowDialog();
                await DataBindAsync();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private async void BtnEditClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vVertrag = GetSelectedItems().FirstOrDefault();
                if (vVertrag != null && !_showRecycleBin)
                {
                    await EditAsync(vVertrag);
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private async Task EditAsync(VertragViewItem pVertrag)
        {
            var vWindow = new VertragWindow { Owner = Window.GetWindow(this) };
            vWindow.Edit(pVertrag);
            vWindow.ShowDialog();
            // Read again whether saved or not: the window edits the listed item itself.
            await DataBindAsync();
        }

        private async void BtnDeleteClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vSelectedItems = GetSelectedItems();
                if (vSelectedItems.Count == 0 ||
                    Windows.MessageBox.ShowQuestion(SelroLor.Resources.Localization.Resources.AreYouSure, VertragWindowRes.VerträgeELöschen) != MessageBoxResult.Yes)
                {
                    return;
                }

                foreach (var vVertrag in vSelectedItems)
                {
                    await VertragsDal.Delete(vVertrag);
                }
                await DataBindAsync();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private async void BtnRecycleBinClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                dpHome.Caption = SelroLor.Resources.Localization.Resources.GoBack;
                BtnDefaultPanel.Visibility = Visibility.Collapsed;
                BtnRecyclePanel.Visibility = Visibility.Visible;
                _showRecycleBin = true;
                await DataBindAsync();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private void CloseRecycleBin()
        {
            dpHome.Caption = SelroLor.Resources.Localization.Resources.Hauptmenü;
            BtnDefaultPanel.Visibility = Visibility.Visible;
            BtnRecyclePanel.Visibility = Visibility.Collapsed;
            _showRecycleBin = false;
        }

        private async void BtnRestoreClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                await VertragsDal.RestoreAsync(GetSelectedItems());
                await DataBindAsync();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private async void BtnDeletePhysicallyClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vSelectedItems = GetSelectedItems();
                if (vSelectedItems.Count == 0 ||
                    Windows.MessageBox.ShowQuestion(SelroLor.Resources.Localization.Resources.AreYouSure + Environment.NewLine + string.Join(Environment.NewLine, vSelectedItems.Select(pX => pX.Name)),
                        VertragWindowRes.VerträgeELöschen) != MessageBoxResult.Yes)
                {
                    return;
                }

                foreach (var vVertrag in vSelectedItems)
                {
                    await VertragsDal.DeletePhysicallyAsync(vVertrag);
                }
                await DataBindAsync();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        #endregion

        #region prices and billing

        private async void BtnUpdatePreiseClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vSelectedItems = GetSelectedItems();
                var vAenderungen = VertragsDal.GetPreisAenderungen(vSelectedItems);
                if (vAenderungen.Count == 0)
                {
                    Windows.MessageBox.ShowInformation(VertragWindowRes.KeinePosition, VertragWindowRes.PeiseAnpassen);
                    return;
                }

                var vText = VertragWindowRes.SollenFolgendeVertragspreiseAngepasstWerden + Environment.NewLine + Environment.NewLine +
                            string.Join(Environment.NewLine, vAenderungen.Select(pX =>
                                $"{pX.Item1.Name}: {pX.Item2.Name}  {VertragWindowRes.AlterPreis} {pX.Item2.Preis:N2}  {VertragWindowRes.NeuerPreis} {pX.Item3:N2}"));
                if (Windows.MessageBox.ShowQuestion(vText, VertragWindowRes.PeiseAnpassen) == MessageBoxResult.Yes)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    await Task.Run(() => VertragsDal.UpdateVertragsPositions(vSelectedItems));
                    await DataBindAsync();
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void BtnVerrechnenClick(object pSender, RoutedEventArgs pE)
        {
            panelsDocumentGroup.SelectedTabIndex = 2;
            BtnKalkulierenClick(pSender, pE);
        }

        /// <summary>
        /// Lists the lines of the selected contracts that are due up to the chosen date.
        /// </summary>
        private void BtnKalkulierenClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vStichtag = GetStichtag();
                verrechnungDataGrid.ItemsSource = GetVerrechenbareItems().SelectMany(pX => VertragsDal.GetFaelligePositionen(pX, vStichtag)).ToList();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>
        /// The selected contracts, none while the recycle bin shows deleted ones.
        /// </summary>
        private List<VertragViewItem> GetVerrechenbareItems()
        {
            return _showRecycleBin ? new List<VertragViewItem>() : GetSelectedItems();
        }

        private DateTime GetStichtag()
        {
            return deStichtag.EditValue as DateTime? ?? DateTime.Today;
        }

        private async void BtnRechnungenErstellenClick(object pSender, RoutedEventArgs pE)
        {
            await CreateDokumenteAsync(DokumentTyp.Rechnung, VertragWindowRes.KeinePosition, VertragWindowRes.RechnungEnWurdeNErfolgreichErstellt,
                VertragWindowRes.WollenSieZurRechnungEnÖffnen, VertragWindowRes.RechnungEnErstellt);
        }

        private async void BtnAngeboteErstellenClick(object pSender, RoutedEventArgs pE)
        {
            await CreateDokumenteAsync(DokumentTyp.Angebot, VertragWindowRes.EsSindKeinePositionZumAngebotErstellenVorhanden, VertragWindowRes.AngebotEWurdeNErfolgreichErstellt,
                VertragWindowRes.WollenSieZurAngebotEÖffnen, VertragWindowRes.AngebotEErstellt);
        }

        /// <summary>
        /// Writes the documents of the selected contracts' due lines, then offers to open them in
        /// the document screen: one document opens itself, several open the list.
        /// </summary>
        private async Task CreateDokumenteAsync(DokumentTyp pTyp, string pKeine, string pErstellt, string pOeffnen, string pCaption)
        {
            try
            {
                var vSelectedItems = GetVerrechenbareItems();
                var vStichtag = GetStichtag();
                Mouse.OverrideCursor = Cursors.Wait;
                var vDokumente = await Task.Run(() => VertragsDal.Verrechnen(vSelectedItems, vStichtag, pTyp));
                Mouse.OverrideCursor = null;
                await DataBindAsync();
                verrechnungDataGrid.ItemsSource = null;

                if (vDokumente.Count == 0)
                {
                    Windows.MessageBox.ShowInformation(pKeine, pCaption);
                    return;
                }

                if (Windows.MessageBox.ShowQuestion(pErstellt + Environment.NewLine + Environment.NewLine + pOeffnen, pCaption) == MessageBoxResult.Yes)
                {
                    RaiseEvent(new ShowEventsArgs
                    {
                        ControlType = Helpers.GetUserControlName(pTyp),
                        Action = vDokumente.Count == 1 ? ControlAction.ActionOpen : ControlAction.ActionAlle,
                        OpenId = vDokumente[0].ID,
                        RoutedEvent = LoadControl
                    });
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        #endregion
    }
}
