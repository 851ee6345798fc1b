/*
 * Binds WinForms combo boxes to DataAccessType items or float account type lists, and reads or
 * sets their selection. The fill methods set DataSource, DisplayMember and ValueMember. The
 * getters return a fallback when nothing is selected. SetSelectedType works only on a box filled
 * by FillAccessTypes, because it expects that list as the DataSource.
 */
using Belvivex.Core.Constants;
using Belvivex.Core.Data.Models;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static Belvivex.Core.Constants.AppEnums;

namespace Belvivex.App.Utilities.Acc
{
    public static class FloatAccountPermissionHelper
    {
        public static void FillAccessTypes(ComboBox cmb, bool includeNone = false)
        {
            var items = AppEnumHelper.GetEnumItems<DataAccessType>();
            // The enum member with value 0 is dropped unless includeNone is true.
            if (!includeNone)
                items = items.Where(e => (long)e.Value != 0).ToList();
            cmb.DataSource = items;
            cmb.DisplayMember = "DisplayName";
            cmb.ValueMember = "Value";
        }

        public static DataAccessType GetSelectedType(ComboBox cmb)
        {
            // When nothing is selected, the result falls back to Read rather than failing.
            if (cmb.SelectedItem == null) return DataAccessType.Read;
            return ((EnumItem<DataAccessType>)cmb.SelectedItem).Value;
        }

        public static void SetSelectedType(ComboBox cmb, DataAccessType type)
        {
            // Returns without a change if the box holds some other data source; a type that is not
            // in the list also leaves the selection as it was.
            if (cmb.DataSource is not List<EnumItem<DataAccessType>> items) return;
            var item = items.FirstOrDefault(e => Equals(e.Value, type));
            if (item != null)
                cmb.SelectedItem = item;
        }

        public static string GetDisplayName(DataAccessType type)
            => AppEnumHelper.GetDescription<DataAccessType>((long)type);

        /// <summary>
        /// The member names are strings, so they must match the property names on
        /// FloatAccountTypes.
        /// </summary>
        public static void FillRootTypes(ComboBox cmb, List<Core.Data.Models.FloatAccountTypes> rootTypes)
        {
            cmb.DataSource = rootTypes;
            cmb.DisplayMember = "DisplayName";
            cmb.ValueMember = "FloatAccountTypeId";
        }

        public static void FillTypes(ComboBox cmb, List<Core.Data.Models.FloatAccountTypes> types)
        {
            cmb.DataSource = types;
            cmb.DisplayMember = "DisplayName";
            cmb.ValueMember = "FloatAccountTypeId";
        }

        public static long GetSelectedRootTypeId(ComboBox cmb)
        {
            if (cmb.SelectedItem == null) return 0;
            // The property is bound at run time through dynamic, so an item without
            // FloatAccountTypeId fails only when this runs; 0 means no selection.
            dynamic item = cmb.SelectedItem;
            return (long)item.FloatAccountTypeId;
        }

        public static long GetSelectedTypeId(ComboBox cmb)
        {
            if (cmb.SelectedItem == null) return 0;
            dynamic item = cmb.SelectedItem;
            return (long)item.FloatAccountTypeId;
        }
    }
}
