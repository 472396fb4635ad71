/*
 * Maps a customer object to a warning icon for WPF bindings. Red and Yellow status each give a
 * 24x24 image from the application's Bilder resources, and anything else gives UnsetValue. Each
 * image is created the first time it is needed and kept in a static field shared by all converter
 * instances, so later rows reuse the same frame.
 */
using SelroLor.DAL;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace SelroLor.Konfig.Converters
{
    public class KundenStatusToIconConverter : IValueConverter
    {
        private static BitmapFrame _yellowImage;
        private static BitmapFrame _redImage;
        public object Convert(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                Kunde tKunde = pValue as Kunde;

                if (tKunde != null)
                {
                    if (tKunde.Status != null)
                    {
                        DokumentStatus? status = (DokumentStatus?)tKunde.Status;
                        switch (status)
                        {
                            // Red gives the Letzte_Mahnung image and Yellow the Erste_Mahnung
                            // image. A load failure, such as a missing resource, lands in the
                            // catch and returns UnsetValue.
                            case DokumentStatus.Red:
                                {
                                    if (_yellowImage == null)
                                        _yellowImage = GetImage("Letzte_Mahnung_24x24.png");

                                    return _yellowImage;
                                }
                            case DokumentStatus.Yellow:
                                {
                                    if (_redImage == null)
                                        _redImage = GetImage("Erste_Mahnung_24x24.png");

                                    return _redImage;
                                }
                            default:
                                return DependencyProperty.UnsetValue;
                        }
                    }
                }
            }
            catch
            {
                return DependencyProperty.UnsetValue;
            }

            // Reached when the value is not a Kunde or its Status is null.
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            return DependencyProperty.UnsetValue;
        }

        private static BitmapFrame GetImage(string pResourceName)
        {
            // Builds a pack URI that points at a resource compiled into the application under the
            // Bilder folder.
            string tImgPath = "pack://application:,,,/Bilder/" + pResourceName;
            Uri tImgUri = new Uri(tImgPath);
            return BitmapFrame.Create(tImgUri);
        }
    }
}
