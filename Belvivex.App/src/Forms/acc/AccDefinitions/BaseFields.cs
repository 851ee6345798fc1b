/*
 * Message keys for the document type list, exposed as static read-only properties. Each gmsg_
 * property returns nameof of itself, so its value equals its identifier. Unlike const fields,
 * these are evaluated on every access, though each call returns the same constant string.
 */
namespace Belvivex.App.Forms.Acc.AccDefinitions;

/// <summary>
/// Text table of the document type list (FrmAccDocTypesList); each entry returns its own name.
/// </summary>
internal static class BaseFields
{
    /// <summary>
    /// The numbers in the gmsg_ names are not consecutive, and each key's text carries its own
    /// number, so gmsg_11 returns "gmsg_11".
    /// </summary>
    public static string gmsg_0 => nameof(gmsg_0);
    public static string gmsg_11 => nameof(gmsg_11);
    public static string gmsg_15 => nameof(gmsg_15);
    public static string gmsg_16 => nameof(gmsg_16);
    public static string gmsg_17 => nameof(gmsg_17);
    public static string gmsg_18 => nameof(gmsg_18);
    public static string gmsg_19 => nameof(gmsg_19);
    public static string gmsg_20 => nameof(gmsg_20);
    public static string gmsg_21 => nameof(gmsg_21);
    public static string gmsg_23 => nameof(gmsg_23);
    public static string gmsg_27 => nameof(gmsg_27);
    public static string gmsg_28 => nameof(gmsg_28);
    public static string gmsg_29 => nameof(gmsg_29);
    public static string gmsg_30 => nameof(gmsg_30);
    public static string gmsg_100 => nameof(gmsg_100);
    public static string gmsg_101 => nameof(gmsg_101);
    public static string gmsg_102 => nameof(gmsg_102);
    public static string gmsg_104 => nameof(gmsg_104);
    public static string gmsg_105 => nameof(gmsg_105);
    public static string gmsg_106 => nameof(gmsg_106);
    public static string gmsg_107 => nameof(gmsg_107);
    public static string gmsg_108 => nameof(gmsg_108);
    public static string gmsg_109 => nameof(gmsg_109);
    public static string gmsg_110 => nameof(gmsg_110);
    public static string gmsg_111 => nameof(gmsg_111);
    public static string gmsg_112 => nameof(gmsg_112);
    public static string gmsg_113 => nameof(gmsg_113);
    public static string gmsg_114 => nameof(gmsg_114);
    public static string gmsg_120 => nameof(gmsg_120);
    public static string gmsg_121 => nameof(gmsg_121);
    public static string gmsg_122 => nameof(gmsg_122);
    public static string gmsg_126 => nameof(gmsg_126);
    /// <summary>
    /// A char rather than a string, so it can be passed straight to the string.Split and
    /// string.Join overloads that take a single separator character.
    /// </summary>
    public static char COMMA => ',';
    /// <summary>
    /// Includes the leading dot and is lower case.
    /// </summary>
    public static string XLSX_EXTENTION => ".xlsx";
}
