/*
 * Multi-binding converter that returns true only when the first value is status 1 and the second
 * value, a due date, is no later than today; it works one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    public class FaelligConverter : IMultiValueConverter
    {
        public object Convert(object[] pValues, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                // Values must arrive in this order, status as int then date; a missing or
                // differently typed value gives false, and fewer than two values ends in the
                // catch.
                var aDocStatus = pValues[0] as int?;
                var aFaelligDatum = pValues[1] as  DateTime?;
                if (aDocStatus == null || aFaelligDatum == null)
                {
                    return false;
                }

                if (aDocStatus == 1)
                {
                    // Today is taken at midnight, so a due date of today at 00:00 counts, today at
                    // 09:00 does not, and yesterday at any time does.
                    if (aFaelligDatum.Value <= DateTime.Now.Date)
                    {
                        return true;
                    }

                }
                return false;

            }
            catch
            {
                
               return  DependencyProperty.UnsetValue;
            }
        }

        public object[] ConvertBack(object pValue, Type[] pTargetTypes, object pArameter, CultureInfo pCulture)
        {
            return null;
        }
    }
}
