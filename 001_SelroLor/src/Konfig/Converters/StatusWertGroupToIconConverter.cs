/*
 * Chooses a status icon for a Dokument from its nullable Status, with each plain status sharing
 * one image with its Gesperrt counterpart. The document must also carry a Mahnstatus; without one,
 * no icon is returned even when Status is set. Images come from the Bilder folder and are loaded
 * once into static fields shared by all instances. Any other input, a null Status, an unlisted
 * status or a load failure yields UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using SelroLor.DAL;

namespace SelroLor.Konfig.Converters
{
    [ValueConversion(typeof(DokumentStatus), typeof(object))]
    public class StatusWertGroupToIconConverter : IValueConverter
    {
        /// <summary>
        /// Lazy caches, one per status pair; the open pair uses a 16x16 image while the others use
        /// 24x24 files.
        /// </summary>
        private static BitmapFrame _offenIcon;
        private static BitmapFrame _bezahltIcon;
        private static BitmapFrame _storniertIcon;
        private static BitmapFrame _mahnungIcon;
        private static BitmapFrame _gesperrtIcon;


        public object Convert(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                if (!(pValue is Dokument dokument))
                {
                    return DependencyProperty.UnsetValue;
                }

                // This check comes before the status switch, so a document with Status Bezahlt but
                // no Mahnstatus still gets UnsetValue.
                if (!dokument.Mahnstatus.HasValue)
                {
                    return DependencyProperty.UnsetValue;
                }

                if (dokument.Status != null)
                {
                    switch ((DokumentStatus)dokument.Status.Value)
                    {
                        case DokumentStatus.Offen:
                        case DokumentStatus.GesperrtOffen:
                            if (_offenIcon == null)
                            {
                                _offenIcon = GetImage("Offen_16x16.png");
                            }

                            return _offenIcon;

                        // The Fällig pair shows the same image file that MahnungToIconConverter
                        // uses for Zahlungserinnerung, but through a separate cache.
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

            // Reached only when Status is null, because every switch branch returns.
            return DependencyProperty.UnsetValue;
        }


        public object ConvertBack(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Same pack URI lookup as in the other icon converters; if loading throws, the catch in
        /// Convert turns that into UnsetValue.
        /// </summary>
        private static BitmapFrame GetImage(string pResourceName)
        {
            return BitmapFrame.Create(new Uri("pack://application:,,,/Bilder/" + pResourceName, UriKind.Absolute));
        }
    }
}
