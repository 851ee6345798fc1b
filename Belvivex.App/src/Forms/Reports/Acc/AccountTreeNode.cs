namespace Belvivex.App.Forms.Reports.Acc;

/// <summary>
/// گره درختی حساب برای پیمایش سلسله‌مراتبی
/// </summary>
public class AccountTreeNode
{
    private long _id;
    public long Id { get => _id; set => _id = value; }
    
    private long? _parentId;
    public long? ParentId { get => _parentId; set => _parentId = value; }
    
    private string _code = string.Empty;
    public string Code { get => _code; set => _code = value; }
    
    private string _name = string.Empty;
    public string Name { get => _name; set => _name = value; }
    
    private int _level;
    public int Level { get => _level; set => _level = value; }
    
    private bool _isActive;
    public bool IsActive { get => _isActive; set => _isActive = value; }

    /// <summary>گره والد</summary>
    private AccountTreeNode? _parent;
    /// <summary>
    /// Set only by AccountTreeBuilder.Build; null for roots.
    /// </summary>
    public AccountTreeNode? Parent { get => _parent; set => _parent = value; }

    /// <summary>گره‌های فرزند</summary>
    private readonly List<AccountTreeNode> _children = new();
    /// <summary>
    /// Build appends without clearing, so nodes passed to it must start with no children.
    /// </summary>
    public List<AccountTreeNode> Children => _children;

    /// <summary>آیا دارای فرزند است</summary>
    public bool HasChildren => Children.Count > 0;

    /// <summary>عمق در درخت (از 0 برای ریشه)</summary>
    private int _depth;
    /// <summary>
    /// Computed from tree position, root = 0, unlike Level, which comes from the account data.
    /// </summary>
    public int Depth { get => _depth; set => _depth = value; }

    // --- مقادیر محاسبه‌شده حسابداری ---

    /// <summary>جمع بدهکار مستقیم (بدون زیر مجموعه‌ها)</summary>
    private decimal _directDebit;
    /// <summary>
    /// The caller fills the Direct values; the Total values are only meaningful after
    /// AccountTreeBuilder.Aggregate.
    /// </summary>
    public decimal DirectDebit { get => _directDebit; set => _directDebit = value; }

    /// <summary>جمع بستانکار مستقیم (بدون زیر مجموعه‌ها)</summary>
    private decimal _directCredit;
    public decimal DirectCredit { get => _directCredit; set => _directCredit = value; }

    /// <summary>مانده اول دوره مستقیم (بدون زیر مجموعه‌ها)</summary>
    private decimal _directOpeningBalance;
    public decimal DirectOpeningBalance { get => _directOpeningBalance; set => _directOpeningBalance = value; }

    /// <summary>جمع بدهکار تجمیعی (شامل همه زیر مجموعه‌ها)</summary>
    private decimal _totalDebit;
    /// <summary>
    /// Overwritten by Aggregate, so values assigned here directly are lost on the next roll-up.
    /// </summary>
    public decimal TotalDebit { get => _totalDebit; set => _totalDebit = value; }

    /// <summary>جمع بستانکار تجمیعی (شامل همه زیر مجموعه‌ها)</summary>
    private decimal _totalCredit;
    public decimal TotalCredit { get => _totalCredit; set => _totalCredit = value; }

    /// <summary>مانده اول دوره تجمیعی (شامل همه زیر مجموعه‌ها)</summary>
    private decimal _openingBalance;
    /// <summary>
    /// Balance derives from these totals, e.g. opening 100 + debit 50 − credit 30 = 120, on the
    /// debit side.
    /// </summary>
    public decimal OpeningBalance { get => _openingBalance; set => _openingBalance = value; }

    /// <summary>مانده = مانده اول + جمع بدهکار - جمع بستانکار</summary>
    public decimal Balance => OpeningBalance + TotalDebit - TotalCredit;
}
