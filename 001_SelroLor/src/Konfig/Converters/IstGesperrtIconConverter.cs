/*
 * Supplies a lock image for a Dokument whose IstGesperrt flag is set, and UnsetValue for
 * everything else, including unlocked documents and other types.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using SelroLor.DAL;

namespace SelroLor.Konfig.Converters
{
    public class IstGesperrtIconConverter : IValueConverter
    {
        /// <summary>
        /// Shared by all instances and loaded on first use; if loading throws, the field stays null
        /// and the next call tries again.
        /// </summary>
        private static BitmapFrame _GesperrtIcon;

        public object Convert(object pValue, Type pTargetType, object pParameter, CultureInfo pCulture)
        {
            try
            {
                if (pValue is Dokument item && item.IstGesperrt)
                {
                    if (_GesperrtIcon == null)
                    {
                        _GesperrtIcon = GetImage("Lock_64x64.png");
                    }

                    return _GesperrtIcon;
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

        /// <summary>
        /// Resolves the file name against the Bilder folder of the application's resources through
        /// an absolute pack URI.
        /// </summary>
        private static BitmapFrame GetImage(string pResourceName)
        {
            return BitmapFrame.Create(new Uri("pack://application:,,,/Bilder/" + pResourceName, UriKind.Absolute));
        }
    }
}
