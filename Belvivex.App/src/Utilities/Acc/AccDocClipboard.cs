/*
 * Keeps one shared, in-memory copy of accounting document detail rows so they can be pasted back
 * as new rows. Copy replaces the buffer with value copies of each row's account ids and names,
 * amounts, description and sort index, and drops any other state. GetForPaste then builds fresh
 * view models from that buffer on every call, renumbering their sort order and giving each a new
 * AccDocDetails as OriginalDetail. The buffer lives in a static field, so it persists across forms
 * until Copy or Clear is called.
 */
namespace Belvivex.App.Utilities.Acc
{
    public static class AccDocClipboard
    {
        /// <summary>
        /// Holds copies, not the caller's objects, so editing the source rows after Copy does not
        /// change what is later pasted.
        /// </summary>
        private static readonly List<Forms.acc.AccDocDetailViewModel> _buffer = new();

        public static bool HasData => _buffer.Count > 0;
        public static int Count => _buffer.Count;

        public static void Copy(IEnumerable<Forms.acc.AccDocDetailViewModel> items)
        {
            // Copy replaces rather than appends; copying an empty sequence leaves the buffer
            // empty, so HasData becomes false.
            _buffer.Clear();
            foreach (var item in items)
            {
                // Store only display fields — no DB entity references
                _buffer.Add(new Forms.acc.AccDocDetailViewModel
                {
                    ChartOfAccountId      = item.ChartOfAccountId,
                    ChartOfAccountName    = item.ChartOfAccountName,
                    FloatAccountId         = item.FloatAccountId,
                    FloatAccountName       = item.FloatAccountName,
                    DepartmentAccountId    = item.DepartmentAccountId,
                    DepartmentAccountName  = item.DepartmentAccountName,
                    ProjectAccountId       = item.ProjectAccountId,
                    ProjectAccountName     = item.ProjectAccountName,
                    Debit                 = item.Debit,
                    Credit                = item.Credit,
                    Description           = item.Description,
                    SortIndex             = item.SortIndex
                });
            }
        }

        /// <summary>
        /// Returns a new list of detail models with SortIndex starting at startSortIndex,
        /// incrementing by 1 for each row.
        /// </summary>
        public static List<Forms.acc.AccDocDetailViewModel> GetForPaste(int startSortIndex)
        {
            // New objects are built on each call, so pasting the same buffer twice yields
            // independent rows that can be edited separately.
            var result = new List<Forms.acc.AccDocDetailViewModel>();
            // Example: a buffer of three rows with startSortIndex 10 yields SortIndex values 10,
            // 11 and 12; an empty buffer yields an empty list.
            int sortIndex = startSortIndex;
            foreach (var item in _buffer)
            {
                // OriginalDetail gets sortIndex - 1 because the post-increment above has already
                // advanced the counter, so both objects carry the same value; it copies ids and
                // amounts but not the display names.
                result.Add(new Forms.acc.AccDocDetailViewModel
                {
                    ChartOfAccountId      = item.ChartOfAccountId,
                    ChartOfAccountName    = item.ChartOfAccountName,
                    FloatAccountId        = item.FloatAccountId,
                    FloatAccountName      = item.FloatAccountName,
                    DepartmentAccountId    = item.DepartmentAccountId,
                    DepartmentAccountName  = item.DepartmentAccountName,
                    ProjectAccountId       = item.ProjectAccountId,
                    ProjectAccountName     = item.ProjectAccountName,
                    Debit                 = item.Debit,
                    Credit                = item.Credit,
                    Description           = item.Description,
                    SortIndex             = sortIndex++,
                    OriginalDetail = new Core.Data.Models.AccDocDetails()
                    {
                        ChartOfAccountId      = item.ChartOfAccountId,
                        FloatAccountId        = item.FloatAccountId,
                        DepartmentAccountId  = item.DepartmentAccountId,
                        ProjectAccountId      = item.ProjectAccountId,
                        Debit                = item.Debit,
                        Credit               = item.Credit,
                        Description          = item.Description,
                        SortIndex            = sortIndex - 1
                    }
                });
            }
            return result;
        }

        public static void Clear() => _buffer.Clear();
    }
}
