/*
 * Turns a flat list of accounts into a forest and back into report rows. Build links nodes by
 * ParentId, sorts children by code and sets depths; once direct amounts are set on the nodes,
 * Aggregate rolls them up from leaves to roots, and Flatten walks each tree parent-first into view
 * models for one period. Aggregate must run before Flatten, since Flatten reads only the total
 * fields, and ResetValues zeros both direct and total amounts so the same tree can be refilled.
 */
namespace Belvivex.App.Forms.Reports.Acc;

/// <summary>
/// ابزار ساخت درخت حساب از لیست تخت
/// </summary>
public static class AccountTreeBuilder
{
    /// <summary>
    /// تبدیل لیست تخت به درخت
    /// </summary>
    public static List<AccountTreeNode> Build(List<AccountTreeNode> flatNodes)
    {
        // ToDictionary throws on a duplicate Id, so every Id in the list must be unique.
        var nodeMap = flatNodes.ToDictionary(n => n.Id);
        var roots = new List<AccountTreeNode>();

        foreach (var node in flatNodes)
        {
            // A node whose parent Id is absent from the list becomes a root alongside the true
            // roots; Children is appended to rather than replaced, so nodes should arrive with
            // empty Children.
            if (node.ParentId.HasValue && nodeMap.TryGetValue(node.ParentId.Value, out var parent))
            {
                node.Parent = parent;
                parent.Children.Add(node);
            }
            else
            {
                roots.Add(node);
            }
        }

        // مرتب‌سازی فرزندان بر اساس کد
        foreach (var node in flatNodes)
        {
            // Ordinal comparison sorts character by character, so code "10" comes before "2"; the
            // roots list itself is not sorted and keeps input order.
            node.Children.Sort((a, b) => string.Compare(a.Code, b.Code, StringComparison.OrdinalIgnoreCase));
        }

        // محاسبه عمق
        foreach (var root in roots)
            SetDepth(root, 0);

        return roots;
    }

    private static void SetDepth(AccountTreeNode node, int depth)
    {
        node.Depth = depth;
        foreach (var child in node.Children)
            SetDepth(child, depth + 1);
    }

    /// <summary>
    /// مقادیر roll-up تجمیعی را از فرزندان به والدین محاسبه می‌کند
    /// </summary>
    public static void Aggregate(List<AccountTreeNode> roots)
    {
        foreach (var root in roots)
            AggregateNode(root);
    }

    private static void AggregateNode(AccountTreeNode node)
    {
        // ابتدا مقادیر مستقیم
        decimal td = node.DirectDebit;
        decimal tc = node.DirectCredit;
        decimal to = node.DirectOpeningBalance;

        // افزودن مقادیر فرزندان
        foreach (var child in node.Children)
        {
            // Recursing first makes each child's totals final before they are added, e.g. a direct
            // debit of 100 with children totalling 50 and 30 gives 180.
            AggregateNode(child);
            td += child.TotalDebit;
            tc += child.TotalCredit;
            to += child.OpeningBalance;
        }

        node.TotalDebit = td;
        node.TotalCredit = tc;
        node.OpeningBalance = to;
    }

    /// <summary>
    /// مقادیر تمام گره‌ها را به‌صفر بازنشانی می‌کند
    /// </summary>
    public static void ResetValues(List<AccountTreeNode> roots)
    {
        foreach (var root in roots)
            ResetNode(root);
    }

    private static void ResetNode(AccountTreeNode node)
    {
        node.DirectDebit = 0;
        node.DirectCredit = 0;
        node.DirectOpeningBalance = 0;
        node.TotalDebit = 0;
        node.TotalCredit = 0;
        node.OpeningBalance = 0;

        foreach (var child in node.Children)
            ResetNode(child);
    }

    /// <summary>
    /// تبدیل درخت به لیست تخت با عمق
    /// </summary>
    public static List<AccountBalanceViewModel> Flatten(List<AccountTreeNode> roots, string periodLabel, long periodSortOrder, int? filterLevel)
    {
        var result = new List<AccountBalanceViewModel>();
        foreach (var root in roots)
            FlattenNode(root, result, periodLabel, periodSortOrder, filterLevel);
        return result;
    }

    private static void FlattenNode(AccountTreeNode node, List<AccountBalanceViewModel> result, string periodLabel, long periodSortOrder, int? filterLevel)
    {
        // A null or non-positive filter keeps every level; otherwise only nodes whose Level equals
        // it are kept, regardless of their Depth.
        bool include = !filterLevel.HasValue || filterLevel.Value <= 0 || node.Level == filterLevel.Value;

        var hasData = node.TotalDebit != 0 || node.TotalCredit != 0 || node.OpeningBalance != 0 || node.Balance != 0;

        if (include && hasData)
        {
            result.Add(new AccountBalanceViewModel
            {
                AccountId = node.Id,
                Code = node.Code,
                Name = node.Name,
                Level = node.Level,
                HasChildren = node.HasChildren,
                TotalDebit = node.TotalDebit,
                TotalCredit = node.TotalCredit,
                Balance = node.Balance,
                PeriodLabel = periodLabel,
                PeriodSortOrder = periodSortOrder,
            });
        }

        // Children are visited even when their parent is excluded, so filtering on a deeper level
        // still reaches those nodes.
        foreach (var child in node.Children)
            FlattenNode(child, result, periodLabel, periodSortOrder, filterLevel);
    }
}
