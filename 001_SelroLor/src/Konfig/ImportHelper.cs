/*
 * Builds the list of target fields a user can map during an import: each writable property of a
 * type, labelled by its localized name from a resource manager and sorted by that label.
 */
namespace SelroLor.Konfig
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Resources;
    using System.Runtime.InteropServices.ComTypes;

    using global::SelroLor.Import;
    using global::SelroLor.Resources.Localization;

    #endregion

    /// <summary>
    /// Helper-Class for Data-Import
    /// </summary>
    internal class ImportHelper
    {
        /// <summary>
        /// Liefert die beschreibbaren Eigenschaften eines Typs mit ihren Anzeigenamen
        /// </summary>
        /// <param name="pType"></param>
        /// <param name="pManger"></param>
        /// <param name="pAlwaysAddProperty"></param>
        /// <returns></returns>
        public static List<ImportFieldsMappingItem> GetProperties(Type pType, ResourceManager pManger, bool pAlwaysAddProperty = false)
        {
            List<ImportFieldsMappingItem> vPropertyNameList = new List<ImportFieldsMappingItem>();

            // The list is reversed before sorting. OrderBy is stable, so properties that share a
            // display name keep the reverse of the order GetProperties returns.
            var vProps = pType.GetProperties().Reverse();

            foreach (var vPropertyInfo in vProps)
            {
                if (vPropertyInfo.CanWrite)
                {
                    // The resource key is the property name. A property without a resource entry
                    // is skipped unless pAlwaysAddProperty is set, in which case it is listed
                    // under its own name.
                    string name = pManger.GetString(vPropertyInfo.Name);

                    if (!string.IsNullOrEmpty(name))
                    {
                        vPropertyNameList.Add(new ImportFieldsMappingItem { Name = vPropertyInfo.Name, DisplayName = name });
                    }
                    else if (pAlwaysAddProperty)
                    {
                        vPropertyNameList.Add(new ImportFieldsMappingItem { Name = vPropertyInfo.Name, DisplayName = vPropertyInfo.Name });
                    }
                }
            }

            return vPropertyNameList.OrderBy(pX => pX.DisplayName).ToList();
        }
    }
}
