using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.DAL.ViewItems;
using SelroLor.Konfig;
using SelroLor.Reports.EventArgsHelpers;

namespace SelroLor.SubControls
{
    /// <summary>
    /// Edits the customer in DataContext (the customer screen's current item, or the one
    /// KundeEditWindow is given). The editors write back only in MapKunde, so a customer that is
    /// shown again without saving shows its stored values. Also shows the customer's position
    /// history and, for a supplier, the products it supplies.
    /// </summary>
    public partial class KundeEditControl
    {
        public delegate void ProduktPositionHistorieEventHandler(object pSender, ProduktPositionHistorieRoutedEventArgs pE);

        public static readonly RoutedEvent EditValueChangedEvent = EventManager.RegisterRoutedEvent(
            "EditValueChanged", RoutingStrategy.Direct, typeof(EditValueChangedEventHandler), typeof(KundeEditControl));

        public static readonly RoutedEvent FreieFelderClickedEvent = EventManager.RegisterRoutedEvent(
            "FreieFelderClicked", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(KundeEditControl));

        public static readonly RoutedEvent OpenDokumentClickedEvent = EventManager.RegisterRoutedEvent(
            "OpenDokumentClicked", RoutingStrategy.Direct, typeof(ProduktPositionHistorieEventHandler), typeof(KundeEditControl));

        public static readonly RoutedEvent OpenProduktClickedEvent = EventManager.RegisterRoutedEvent(
            "OpenProduktClicked", RoutingStrategy.Direct, typeof(ProduktPositionHistorieEventHandler), typeof(KundeEditControl));

        /// <summary>Raised when the user changes a value (not when another customer is shown).</summary>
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

        public event ProduktPositionHistorieEventHandler OpenDokumentClicked
        {
            add => AddHandler(OpenDokumentClickedEvent, value);
            remove => RemoveHandler(OpenDokumentClickedEvent, value);
        }

        public event ProduktPositionHistorieEventHandler OpenProduktClicked
        {
            add => AddHandler(OpenProduktClickedEvent, value);
            remove => RemoveHandler(OpenProduktClickedEvent, value);
        }

        public KundeEditControl()
        {
            InitializeComponent();
            cbTyp.ItemsSource = Enum.GetNames(typeof(KundeTyp));
            foreach (var vEdit in Edits(this))
            {
                vEdit.EditValueChanged += EditorValueChanged;
            }
            Loaded += (pSender, pE) => RefreshFreieFelder();
        }

        /// <summary>
        /// Writes the editors' values into the customer shown and returns it; null when none is
        /// shown.
        /// </summary>
        public Kunde MapKunde()
        {
            if (!(DataContext is Kunde vKunde))
            {
                return null;
            }
            UpdateSources(this);
            return vKunde;
        }

        /// <summary>Reloads the products the shown customer supplies (a supplier only).</summary>
        public void RefreshProduktList()
        {
            try
            {
                var vLieferant = DataContext is Kunde vKunde && vKunde.IstLieferant ? vKunde : null;
                lpProdukte.Visibility = vLieferant != null ? Visibility.Visible : Visibility.Collapsed;
                produkteListBox.ItemsSource = vLieferant?.ProduktLieferantenList.ToList();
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

        /// <summary>The editors below pRoot, found through the logical tree (tabs not shown included).</summary>
        internal static IEnumerable<BaseEdit> Edits(DependencyObject pRoot)
        {
            foreach (var vChild in LogicalTreeHelper.GetChildren(pRoot).OfType<DependencyObject>())
            {
                if (vChild is BaseEdit vEdit)
                {
                    yield return vEdit;
                }
                foreach (var vInner in Edits(vChild))
                {
                    yield return vInner;
                }
            }
        }

        /// <summary>Writes every editor's value below pRoot to its bound property.</summary>
        internal static void UpdateSources(DependencyObject pRoot)
        {
            foreach (var vEdit in Edits(pRoot))
            {
                BindingOperations.GetBindingExpression(vEdit, BaseEdit.EditValueProperty)?.UpdateSource();
            }
        }

        private void EditorValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            // Only a change the user makes counts: the editor has the keyboard focus then, and
            // not while the bindings show another customer.
            if (((UIElement)pSender).IsKeyboardFocusWithin)
            {
                RaiseEvent(new EditValueChangedEventArgs(EditValueChangedEvent, this, pE.OldValue, pE.NewValue));
            }
        }

        private void OnDataContextChanged(object pSender, DependencyPropertyChangedEventArgs pE)
        {
            RefreshProduktList();
        }

        private void RefreshFreieFelder()
        {
            var vCaptions = new[]
            {
                AppSettings.KundeFeld1, AppSettings.KundeFeld2, AppSettings.KundeFeld3, AppSettings.KundeFeld4,
                AppSettings.KundeFeld5, AppSettings.KundeFeld6, AppSettings.KundeFeld7, AppSettings.KundeFeld8,
                AppSettings.KundeZahl1, AppSettings.KundeZahl2, AppSettings.KundeZahl3, AppSettings.KundeZahl4,
                AppSettings.KundeZahl5, AppSettings.KundeDatum1, AppSettings.KundeDatum2, AppSettings.KundeDatum3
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

        private void BtnOpenDokumentClick(object pSender, RoutedEventArgs pE)
        {
            RaiseHistorieEvent(OpenDokumentClickedEvent);
        }

        private void BtnOpenProduktClick(object pSender, RoutedEventArgs pE)
        {
            RaiseHistorieEvent(OpenProduktClickedEvent);
        }

        private void ProdukteListBoxOpenProdukt(object pSender, RoutedEventArgs pE)
        {
            if (produkteListBox.SelectedItem is Produkt vProdukt)
            {
                RaiseEvent(new ProduktPositionHistorieRoutedEventArgs { RoutedEvent = OpenProduktClickedEvent, ProduktPositionHistorieViewItem = new ProduktPositionHistorieViewItem(new Position(), 0, vProdukt) });
            }
        }

        private void RaiseHistorieEvent(RoutedEvent pEvent)
        {
            if (historieGrid.CurrentItem is ProduktPositionHistorieViewItem vItem)
            {
                RaiseEvent(new ProduktPositionHistorieRoutedEventArgs { RoutedEvent = pEvent, ProduktPositionHistorieViewItem = vItem });
            }
        }
    }
}
