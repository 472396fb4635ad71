/*
 * Turns a semicolon-separated string into a list of its parts for WPF bindings, in one direction
 * only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace SelroLor.Konfig.Converters
{
    public class StringToListConverter : IValueConverter
    {
        private static BitmapFrame _yellowImage;
        private static BitmapFrame _redImage;
        public object Convert(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                List<string> tList = new List<string>();
                string tValue = pValue as string;

                // A null, empty or non-string value gives an empty list rather than null, so bound
                // list controls show no entries.
                if (string.IsNullOrEmpty(tValue))
                    return tList;

                // Split keeps empty and untrimmed pieces. "a;;b " yields "a", "" and "b ", and a
                // trailing semicolon adds one more empty entry.
                foreach (string tEntry in tValue.Split(';'))
                {
                    tList.Add(tEntry);
                }

                return tList;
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
            string tImgPath = "pack://application:,,,/Bilder/" + pResourceName;
            Uri tImgUri = new Uri(tImgPath);
            return BitmapFrame.Create(tImgUri);
        }
    }
}
