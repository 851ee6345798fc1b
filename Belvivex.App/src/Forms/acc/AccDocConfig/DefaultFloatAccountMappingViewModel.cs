/*
 * Holds one field's default chart-of-account entry and its chosen auxiliary accounting item as a
 * bindable row, with each setter storing its value and then raising PropertyChanged so a bound
 * view refreshes. String setters turn null into an empty string, so readers never see null.
 * StatusText has no backing field and is computed from HasSetting, so the HasSetting setter also
 * announces a StatusText change.
 */
using System.ComponentModel;

namespace Belvivex.App.Forms.acc.AccDocConfig;

/// <summary>
/// 默认辅助核算映射视图模型
/// </summary>
public class DefaultFloatAccountMappingViewModel : INotifyPropertyChanged
{
    // 字段名 (如 BalanceDebitChartOfAccountId)
    private string _fieldName = string.Empty;
    public string FieldName
    {
        get => _fieldName;
        set
        {
            // Null coercion keeps bound text empty instead of null; the same pattern repeats in
            // every string setter below.
            _fieldName = value ?? string.Empty;
            OnPropertyChanged(nameof(FieldName));
        }
    }

    // 字段显示名
    private string _fieldDisplayName = string.Empty;
    public string FieldDisplayName
    {
        get => _fieldDisplayName;
        set
        {
            _fieldDisplayName = value ?? string.Empty;
            OnPropertyChanged(nameof(FieldDisplayName));
        }
    }

    // 默认会计科目编码
    private string _chartOfAccountKey = string.Empty;
    public string ChartOfAccountKey
    {
        get => _chartOfAccountKey;
        set
        {
            _chartOfAccountKey = value ?? string.Empty;
            OnPropertyChanged(nameof(ChartOfAccountKey));
        }
    }

    // 默认会计科目名称
    private string _chartOfAccountName = string.Empty;
    public string ChartOfAccountName
    {
        get => _chartOfAccountName;
        set
        {
            _chartOfAccountName = value ?? string.Empty;
            OnPropertyChanged(nameof(ChartOfAccountName));
        }
    }

    // 辅助核算资料类型名 (如"客户", "供应商", "部门")
    private string _floatAccountTypeName = string.Empty;
    public string FloatAccountTypeName
    {
        get => _floatAccountTypeName;
        set
        {
            _floatAccountTypeName = value ?? string.Empty;
            OnPropertyChanged(nameof(FloatAccountTypeName));
        }
    }

    // 选中的辅助核算项 ID
    private long _selectedFloatAccountId = 0;
    /// <summary>
    /// Starts at 0 before any item is chosen; this setter does not touch StatusText or HasSetting.
    /// </summary>
    public long SelectedFloatAccountId
    {
        get => _selectedFloatAccountId;
        set
        {
            _selectedFloatAccountId = value;
            OnPropertyChanged(nameof(SelectedFloatAccountId));
        }
    }

    // 选中的辅助核算项名称
    private string _selectedFloatAccountName = string.Empty;
    public string SelectedFloatAccountName
    {
        get => _selectedFloatAccountName;
        set
        {
            _selectedFloatAccountName = value ?? string.Empty;
            OnPropertyChanged(nameof(SelectedFloatAccountName));
            // StatusText is raised here as well, so a view re-reads the status label whenever the
            // selected name changes.
            OnPropertyChanged(nameof(StatusText));
        }
    }

    // 当前配置记录ID
    private long _settingId = 0;
    /// <summary>
    /// Set independently of HasSetting; assigning a nonzero id does not mark the row as configured.
    /// </summary>
    public long SettingId
    {
        get => _settingId;
        set
        {
            _settingId = value;
            OnPropertyChanged(nameof(SettingId));
        }
    }

    // 是否已存在配置
    private bool _hasSetting = false;
    public bool HasSetting
    {
        get => _hasSetting;
        set
        {
            _hasSetting = value;
            OnPropertyChanged(nameof(HasSetting));
            // Without this extra notification a bound status label would keep its old text,
            // because StatusText stores nothing of its own.
            OnPropertyChanged(nameof(StatusText));
        }
    }

    // 显示文字
    public string StatusText
    {
        get
        {
            // For example, HasSetting false gives "未配置" and true gives "已配置", whatever the
            // selected item holds.
            if (!HasSetting)
            {
                return "未配置";
            }
            return "已配置";
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    protected void OnPropertyChanged(string propertyName)
    {
        // With no subscribers the null-conditional call does nothing; setters call it after
        // assigning, so handlers read the new value.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
