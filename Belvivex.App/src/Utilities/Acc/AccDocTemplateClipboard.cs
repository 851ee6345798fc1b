/*
 * Keeps one process-wide list of copied accounting template detail rows, shared by every caller
 * through static members. Copy replaces the list with copies of the given rows. GetForPaste turns
 * the stored rows into fresh rows with consecutive sort indexes and an OriginalDetail snapshot.
 * Clear empties the list.
 */
using Belvivex.App.ViewModels.Acc;
using Belvivex.Core.Data.Models;
using System.Collections.Generic;

namespace Belvivex.App.Utilities.Acc
{
    public static class AccDocTemplateClipboard
    {
        /// <summary>
        /// Static and shared, so a copy made in one editor can be pasted in any other editor until
        /// Copy or Clear changes it.
        /// </summary>
        private static readonly List<AccDocTemplateDetailEditViewModel> _clipboard = [];

        public static bool HasData => _clipboard.Count > 0;
        public static int Count => _clipboard.Count;

        public static void Copy(IEnumerable<AccDocTemplateDetailEditViewModel> items)
        {
            // Clearing first makes Copy replace the list rather than append to it; an empty input
            // leaves the clipboard empty.
            _clipboard.Clear();
            foreach (var item in items)
            {
                // A new row is stored so that later edits to the source rows do not change the
                // copied data; only the listed fields are carried over.
                _clipboard.Add(new AccDocTemplateDetailEditViewModel
                {
                    ChartOfAccountId = item.ChartOfAccountId,
                    ChartOfAccountName = item.ChartOfAccountName,
                    FloatAccountId = item.FloatAccountId,
                    FloatAccountName = item.FloatAccountName,
                    DepartmentAccountId = item.DepartmentAccountId,
                    DepartmentAccountName = item.DepartmentAccountName,
                    ProjectAccountId = item.ProjectAccountId,
                    ProjectAccountName = item.ProjectAccountName,
                    Description = item.Description,
                    SortIndex = item.SortIndex
                });
            }
        }

        /// <summary>
        /// Reads the clipboard without emptying it, so the same rows can be pasted again; the
        /// stored SortIndex is ignored and rows are renumbered in stored order.
        /// </summary>
        public static List<AccDocTemplateDetailEditViewModel> GetForPaste(int startSortIndex)
        {
            var result = new List<AccDocTemplateDetailEditViewModel>();
            long idx = startSortIndex;
            foreach (var item in _clipboard)
            {
                // Example: with three stored rows and a startSortIndex of 5, the pasted rows get
                // SortIndex 5, 6 and 7, and each OriginalDetail carries the same ids, description
                // and index.
                result.Add(new AccDocTemplateDetailEditViewModel
                {
                    ChartOfAccountId = item.ChartOfAccountId,
                    ChartOfAccountName = item.ChartOfAccountName,
                    FloatAccountId = item.FloatAccountId,
                    FloatAccountName = item.FloatAccountName,
                    DepartmentAccountId = item.DepartmentAccountId,
                    DepartmentAccountName = item.DepartmentAccountName,
                    ProjectAccountId = item.ProjectAccountId,
                    ProjectAccountName = item.ProjectAccountName,
                    Description = item.Description,
                    SortIndex = idx,
                    OriginalDetail = new AccDocTemplateDetails
                    {
                        ChartOfAccountId = item.ChartOfAccountId,
                        FloatAccountId = item.FloatAccountId,
                        DepartmentAccountId = item.DepartmentAccountId,
                        ProjectAccountId = item.ProjectAccountId,
                        Description = item.Description,
                        SortIndex = idx
                    }
                });
                idx++;
            }
            return result;
        }

        public static void Clear() => _clipboard.Clear();
    }
}
