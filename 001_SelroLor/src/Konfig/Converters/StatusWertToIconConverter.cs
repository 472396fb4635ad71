/*
 * Chooses a status icon for three kinds of rows: a Dokument, a ProduktPositionHistorieViewItem or
 * a KundePositionHistorieViewItem, each exposing an integer status under its own property name.
 * That integer is cast to DokumentStatus, and each plain status shares one image with its Gesperrt
 * counterpart. Images are loaded from the Bilder folder on first use and cached in static fields
 * shared by all instances. Other types, a null status, an unlisted value or a load failure all
 * yield UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using SelroLor.DAL;
using SelroLor.DAL.ViewItems;

namespace SelroLor.Konfig.Converters
{
    public class StatusWertToIconConverter : IValueConverter
    {
        private static BitmapFrame _offenIcon;
        private static BitmapFrame _bezahltIcon;
        private static BitmapFrame _storniertIcon;
        private static BitmapFrame _mahnungIcon;
        private static BitmapFrame _gesperrtIcon;

        public object Convert(object pValue, Type pTargetType, object pParameter, CultureInfo pCulture)
        {
            try
            {
                // Stays null for any other type, which skips the switch and returns UnsetValue at
                // the end.
                int? dokumentStatus = null;

                // The three type tests run in sequence, and each match overwrites the status, so
                // an object matching several would end with the last matching property.
                if (pValue is Dokument dokument)
                {
                    dokumentStatus = dokument.Status;
                }

                if (pValue is ProduktPositionHistorieViewItem produktPositionHistorieViewItem)
                {
                    dokumentStatus = produktPositionHistorieViewItem.StatusWert;
                }

                if (pValue is KundePositionHistorieViewItem kundePositionHistorieViewItem)
                {
                    dokumentStatus = kundePositionHistorieViewItem.Status;
                }

                if (dokumentStatus != null)
                {
                    // Casting an int to the enum never throws, so values without a member reach
                    // the default branch. Example: the Gesperrt variant of Bezahlt shows the same
                    // OK image as Bezahlt.
                    switch ((DokumentStatus)dokumentStatus.Value)
                    {
                        case DokumentStatus.Offen:
                        case DokumentStatus.GesperrtOffen:
                            if (_offenIcon == null)
                            {
                                // StatusWertGroupToIconConverter uses a 16x16 file here, while
                                // this converter loads the 24x24 open image.
                                _offenIcon = GetImage("Offen_24x24.png");
                            }

                            return _offenIcon;

                        case DokumentStatus.Fällig:
                        case DokumentStatus.GesperrtFällig:
                            if (_mahnungIcon == null)
                            {
                                _mahnungIcon = GetImage("Mahnung_24x24.png");
                            }

                            return _mahnungIcon;

                        case DokumentStatus.Bezahlt:
                        case DokumentStatus.GesperrtBezahlt:
                            if (_bezahltIcon == null)
                            {
                                _bezahltIcon = GetImage("OK_24x24.png");
                            }

                            return _bezahltIcon;

                        case DokumentStatus.Storniert:
                        case DokumentStatus.GesperrtStorniert:
                            if (_storniertIcon == null)
                            {
                                _storniertIcon = GetImage("Storniert.png");
                            }

                            return _storniertIcon;

                        default:
                            return DependencyProperty.UnsetValue;
                    }
                }
            }
            catch
            {
                return DependencyProperty.UnsetValue;
            }

            return DependencyProperty.UnsetValue;
        }


        public object ConvertBack(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            return DependencyProperty.UnsetValue;
        }

        private static BitmapFrame GetImage(string pResourceName)
        {
            return BitmapFrame.Create(new Uri("pack://application:,,,/Bilder/" + pResourceName, UriKind.Absolute));
        }
    }
}
