using System;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Editors;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.DAL.ViewItems;
using SelroLor.Forms;
using SelroLor.Konfig;
using SelroLor.Reports.EventArgsHelpers;

namespace SelroLor.SubControls
{
    /// <summary>
    /// Edits the product in DataContext (the product screen's current item, or the one
    /// ProduktEditWindow is given). The editors write back only in MapProdukt, so a product that
    /// is shown again without saving shows its stored values. Opens the tier prices and the bill
    /// of materials, and shows the documents that sold the product and its suppliers.
    /// </summary>
    public partial class ProduktEditControl
    {
        public delegate void KundePositionHistorieEventHandler(object pSender, KundePositionHistorieRoutedEventArgs pE);

        public static readonly RoutedEvent EditValueChangedEvent = EventManager.RegisterRoutedEvent(
            "EditValueChanged", RoutingStrategy.Direct, typeof(EditValueChangedEventHandler), typeof(ProduktEditControl));

        public static readonly RoutedEvent FreieFelderClickedEvent = EventManager.RegisterRoutedEvent(
            "FreieFelderClicked", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ProduktEditControl));

        public static readonly RoutedEvent OpenDokumentClickedEvent = EventManager.RegisterRoutedEvent(
            "OpenDokumentClicked", RoutingStrategy.Direct, typeof(KundePositionHistorieEventHandler), typeof(ProduktEditControl));

        public static readonly RoutedEvent OpenKundeClickedEvent = EventManager.RegisterRoutedEvent(
            "OpenKundeClicked", RoutingStrategy.Direct, typeof(KundePositionHistorieEventHandler), typeof(ProduktEditControl));

        public static readonly RoutedEvent ProduktChangedEvent = EventManager.RegisterRoutedEvent(
            "ProduktChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ProduktEditControl));

        /// <summary>Raised when the user changes a value (not when another product is shown).</summary>
        public event EditValueChangedEventHandler EditValueChanged
        {
            add => AddHandler(EditValueChangedEvent, value);
            remove => RemoveHandler(EditValueChangedEvent, value);
        }

        public event RoutedEventHandler FreieFelderClicked
        {
            add => AddHandler(FreieFelderClickedEvent, value);
            remove => RemoveHandler(FreieFelderClickedEvent, value);
        }

        public event KundePositionHistorieEventHandler OpenDokumentClicked
        {
            add => AddHandler(OpenDokumentClickedEvent, value);
            remove => RemoveHandler(OpenDokumentClickedEvent, value);
        }

        public event KundePositionHistorieEventHandler OpenKundeClicked
        {
            add => AddHandler(OpenKundeClickedEvent, value);
            remove => RemoveHandler(OpenKundeClickedEvent, value);
        }

        /// <summary>Raised after the tier prices or the bill of materials were saved.</summary>
        public event RoutedEventHandler ProduktChanged
        {
            add => AddHandler(ProduktChangedEvent, value);
            remove => RemoveHandler(ProduktChangedEvent, value);
        }

        public ProduktEditControl()
        {
            InitializeComponent();
            foreach (var vEdit in KundeEditControl.Edits(this))
            {
                vEdit.EditValueChanged += EditorValueChanged;
            }
            lgTabs.SelectedItemChanged += (pSender, pE) => RefreshLieferantenListIfShown();
            Loaded += (pSender, pE) => RefreshFreieFelder();
        }

        /// <summary>
        /// Writes the editors' values into the product shown and returns it; null when none is
        /// shown.
        /// </summary>
        public Produkt MapProdukt()
        {
            if (!(DataContext is Produkt vProdukt))
            {
                return null;
            }
            KundeEditControl.UpdateSources(this);
            return vProdukt;
        }

        /// <summary>Reloads the suppliers of the shown product.</summary>
        public void RefreshLieferantenList()
        {
            try
            {
                lieferantenListBox.ItemsSource = DataContext is Produkt vProdukt ? ProduktDal.LoadProduktKunden(vProdukt) : null;
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        public void SetNameFocus()
        {
            lgTabs.SelectedTabIndex = 0;
            tbName.Focus();
        }

        public void SaveLayoutFromXml(string pPath)
        {
            layoutManager.SaveLayoutToXml(pPath);
        }

        public void RestoreLayoutFromXml(string pPath)
        {
            layoutManager.RestoreLayoutFromXml(pPath);
        }

        private void EditorValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            // Only a change the user makes counts, not the bindings showing another product.
            if (((UIElement)pSender).IsKeyboardFocusWithin)
            {
                RaiseEvent(new EditValueChangedEventArgs(EditValueChangedEvent, this, pE.OldValue, pE.NewValue));
            }
        }

        private void OnDataContextChanged(object pSender, DependencyPropertyChangedEventArgs pE)
        {
            // The documents (not deleted) with a position of this product, newest first.
            var vProdukt = DataContext as Produkt;
            historieGrid.ItemsSource = vProdukt == null ? null : AppData.DokumentList
                .Where(pX => pX.Status != 200 && AppData.PositionList.ContainsKey(pX.ID))
                .SelectMany(pX => AppData.PositionList[pX.ID].Where(pP => pP.ProduktID == vProdukt.ID)
                    .Select(pP => new KundePositionHistorieViewItem(pX, pP)))
                .OrderByDescending(pX => pX.Leistungsdatum)
                .ToList();
            RefreshLieferantenListIfShown();
        }

        /// <summary>The suppliers are read from the database only while their tab is shown.</summary>
        private void RefreshLieferantenListIfShown()
        {
            if (Equals(lgTabs.SelectedItem, lpLieferanten))
            {
                RefreshLieferantenList();
            }
        }

        private void RefreshFreieFelder()
        {
            var vCaptions = new[]
            {
                AppSettings.ProduktFeld1, AppSettings.ProduktFeld2, AppSettings.ProduktFeld3, AppSettings.ProduktFeld4,
                AppSettings.ProduktFeld5, AppSettings.ProduktFeld6, AppSettings.ProduktFeld7, AppSettings.ProduktFeld8,
                AppSettings.ProduktZahl1, AppSettings.ProduktZahl2, AppSettings.ProduktZahl3, AppSettings.ProduktZahl4,
                AppSettings.ProduktZahl5, AppSettings.ProduktDatum1, AppSettings.ProduktDatum2, AppSettings.ProduktDatum3
            };
            var vItems = new[]
            {
                liFeld1, liFeld2, liFeld3, liFeld4, liFeld5, liFeld6, liFeld7, liFeld8,
                liZahl1, liZahl2, liZahl3, liZahl4, liZahl5, liDatum1, liDatum2, liDatum3
            };
            for (int vI = 0; vI < vItems.Length; vI++)
            {
                Helpers.CheckVisibility(vItems[vI], vCaptions[vI]);
            }
        }

        private void BtnFreieFelderClick(object pSender, RoutedEventArgs pE)
        {
            RaiseEvent(new RoutedEventArgs(FreieFelderClickedEvent, this));
        }

        private void BtnStaffelpreiseClick(object pSender, RoutedEventArgs pE)
        {
            if (DataContext is Produkt vProdukt)
            {
                ShowProduktWindow(new StaffelpreiseWindow(vProdukt));
            }
        }

        private void BtnStueckListeClick(object pSender, RoutedEventArgs pE)
        {
            if (DataContext is Produkt vProdukt)
            {
                ShowProduktWindow(new StueckListeWindow(vProdukt));
            }
        }

        /// <summary>The window saves the product itself; the host hears of it through ProduktChanged.</summary>
        private void ShowProduktWindow(Window pWindow)
        {
            try
            {
                pWindow.Owner = Window.GetWindow(this);
                if (pWindow.ShowDialog() == true)
                {
                    RaiseEvent(new RoutedEventArgs(ProduktChangedEvent, this));
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private void BtnOpenDokumentClick(object pSender, RoutedEventArgs pE)
        {
            RaiseHistorieEvent(OpenDokumentClickedEvent);
        }

        private void BtnOpenKundeClick(object pSender, RoutedEventArgs pE)
        {
            RaiseHistorieEvent(OpenKundeClickedEvent);
        }

        private void RaiseHistorieEvent(RoutedEvent pEvent)
        {
            if (historieGrid.CurrentItem is KundePositionHistorieViewItem vItem)
            {
                RaiseEvent(new KundePositionHistorieRoutedEventArgs { RoutedEvent = pEvent, KundePositionHistorieViewItem = vItem });
            }
        }
    }
}
