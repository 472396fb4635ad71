/*
 * Picks an icon for the reminder state of a Dokument: its nullable Mahnstatus is cast to
 * MahnStatus, and each of four states maps to one image from the Bilder folder. Images are loaded
 * lazily into static fields, so every instance and every row share one BitmapFrame per state.
 * KeineMahnung returns null, which clears the image. Non-documents, a missing Mahnstatus and
 * unlisted values return UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using SelroLor.DAL;

namespace SelroLor.Konfig.Converters
{
    [ValueConversion(typeof(MahnStatus), typeof(object))]
    public class MahnungToIconConverter : IValueConverter
    {
        private static BitmapFrame _zahlungerinnerung;
        private static BitmapFrame _ersteMahnung;
        private static BitmapFrame _storniertIcon;
        private static BitmapFrame _letzteMahnung;

        public object Convert(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                if (!(pValue is Dokument dokument))
                {
                    return DependencyProperty.UnsetValue;
                }

                // A document with no Mahnstatus gets UnsetValue, unlike KeineMahnung below, which
                // returns null.
                if (!dokument.Mahnstatus.HasValue)
                {
                    return DependencyProperty.UnsetValue;
                }

                switch ((MahnStatus)dokument.Mahnstatus.Value)
                {
                    case MahnStatus.Zahlungserinnerung:
                        if (_zahlungerinnerung == null)
                        {
                            _zahlungerinnerung = GetImage("Mahnung_24x24.png");
                        }

                        return _zahlungerinnerung;

                    // Each case checks and fills its own field, so the case fixes which field
                    // holds which image, not the field name: ErsteMahnung caches its image in
                    // _letzteMahnung, and LetzteMahnung caches its image in _ersteMahnung.
                    case MahnStatus.ErsteMahnung:
                        if (_letzteMahnung == null)
                        {
                            _letzteMahnung = GetImage("Erste_Mahnung_24x24.png");
                        }

                        return _letzteMahnung;

                    case MahnStatus.LetzteMahnung:
                        if (_ersteMahnung == null)
                        {
                            _ersteMahnung = GetImage("Letzte_Mahnung_24x24.png");
                        }

                        return _ersteMahnung;

                    case MahnStatus.Storniert:
                        if (_storniertIcon == null)
                        {
                            _storniertIcon = GetImage("Storniert.png");
                        }

                        return _storniertIcon;

                    // Null, not UnsetValue, so the target shows nothing instead of falling back to
                    // a FallbackValue.
                    case MahnStatus.KeineMahnung:
                        return null;

                    default:
                        return DependencyProperty.UnsetValue;
                }
            }
            catch
            {
                return DependencyProperty.UnsetValue;
            }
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
