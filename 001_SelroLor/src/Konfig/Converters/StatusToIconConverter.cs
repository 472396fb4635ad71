/*
 * Picks a status icon for a bound Dokument: Offen, Bezahlt and Storniert each map to an image, and
 * an Offen document whose Nextmahnung date has arrived shows the Mahnung image instead. Images are
 * loaded from application resources on first need and cached in static fields, so every converter
 * instance shares them. A value that is not a Dokument, a missing or unhandled status, or a failed
 * load yields UnsetValue.
 */
using System;
using System.Windows;
using System.Windows.Data;
using SelroLor.DAL;

namespace SelroLor.Konfig.Converters
{
    [ValueConversion(typeof(DokumentStatus), typeof(object))]
    public class StatusToIconConverter : IValueConverter
    {
        /// <summary>
        /// Each field stays null until its image loads without an exception, so a failed load is
        /// tried again on the next call.
        /// </summary>
        private static System.Windows.Media.Imaging.BitmapFrame _offenIcon;
        private static System.Windows.Media.Imaging.BitmapFrame _bezahltIcon;
        private static System.Windows.Media.Imaging.BitmapFrame _storniertIcon;
        private static System.Windows.Media.Imaging.BitmapFrame _mahnungIcon;
        public object Convert(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            try
            {

                var aDocument = pValue as Dokument;
                if (aDocument == null)
                {
                    return DependencyProperty.UnsetValue;
                }
                if (aDocument.Status != null && aDocument.Status != null)
                {
                    // The nullable status value is cast straight to DokumentStatus, so a number
                    // with no case below reaches default.
                    switch ((DokumentStatus)aDocument.Status.Value)
                    {
                        case DokumentStatus.Offen:

                            if (_offenIcon == null)
                            {
                                _offenIcon = GetImage("Offen_24x24.png");
                            }

                            if (_mahnungIcon == null)
                            {
                                _mahnungIcon = GetImage("Mahnung_24x24.png");
                            }

                            // Dates are compared without time of day: a Nextmahnung of yesterday
                            // or today shows the Mahnung icon, while one of tomorrow, or none at
                            // all, keeps the Offen icon.
                            if (aDocument.Nextmahnung.HasValue)
                            {
                                if (aDocument.Nextmahnung.Value.Date <= DateTime.Now.Date)
                                {
                                    return _mahnungIcon;
                                }
                            }

                            return _offenIcon;
                        case DokumentStatus.Bezahlt:
                            if (_bezahltIcon == null)
                            {
                                _bezahltIcon = GetImage("OK_24x24.png");
                            }
                            return _bezahltIcon;
                        case DokumentStatus.Storniert:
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

        public object ConvertBack(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            return DependencyProperty.UnsetValue;
        }

        private static System.Windows.Media.Imaging.BitmapFrame GetImage(string pResourceName)
        {
            // The pack URI resolves the file from the Bilder folder among the application's
            // resources; a missing file throws, and Convert's catch turns that into UnsetValue.
            return System.Windows.Media.Imaging.BitmapFrame.Create(new Uri("pack://application:,,,/Bilder/" + pResourceName, UriKind.Absolute));
        }
       
    }
}
