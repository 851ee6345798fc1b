namespace Belvivex.App.Forms.acc.AccDocConfig;

/// <summary>
/// Constraint names FrmAccDocConfig maps to messages; each entry returns its own name.
/// </summary>
internal static class DatabaseConstraintConstants
{
    public static string ConstraintId_Configs_FK => nameof(ConstraintId_Configs_FK);
    public static string ConstraintId_Configs_FK_AccDocTypeId => nameof(ConstraintId_Configs_FK_AccDocTypeId);
    public static string ConstraintId_Configs_FK_ChartOfAccountId => nameof(ConstraintId_Configs_FK_ChartOfAccountId);
    public static string ConstraintId_Configs_UQ_ConfigName_DocType => nameof(ConstraintId_Configs_UQ_ConfigName_DocType);
}
