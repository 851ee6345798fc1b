// Stand-in for Microsoft.Data.SqlClient (PostgreSQL underneath): splits SQL Server (T-SQL) text into
// tokens, so that the statements the program sends can be turned into PostgreSQL.
using System.Text;

namespace Microsoft.Data.SqlClient;

/// <summary>
/// Splits SQL Server text into tokens so statements can be translated for PostgreSQL, which
/// SqlClient itself does not do, since it passes command text to the server unparsed. Comments and
/// white space are skipped and only set the next token's SpaceBefore, N'..' becomes a plain String
/// token, and [..] and ".." both become identifiers.
/// </summary>
internal enum TokKind { Word, Ident, String, Number, Binary, Variable, Temp, Symbol }

/// <summary>One significant token. Comments and white space are dropped.</summary>
internal sealed class Tok
{
    public TokKind Kind;
    /// <summary>Word: as written; Ident: the name inside [..] or ".."; String: the unescaped text.</summary>
    public string Text = "";
    /// <summary>Text that stood immediately before without white space (used for a.b and @x joins).</summary>
    public bool SpaceBefore;

    public string Upper => Text.ToUpperInvariant();
    public bool Is(string word) => Kind == TokKind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
    public bool IsSym(string s) => Kind == TokKind.Symbol && Text == s;
    public bool IsName => Kind == TokKind.Word || Kind == TokKind.Ident;
    public override string ToString() => Kind + ":" + Text;
}

internal static class TSqlTokenizer
{
    private static readonly string[] MultiSymbols = { "<>", "!=", ">=", "<=", "!<", "!>", "::", "||", "+=", "-=", "*=", "/=", "=>" };

    public static List<Tok> Tokenize(string sql)
    {
        var list = new List<Tok>();
        int i = 0, n = sql.Length;
        bool space = true;
        while (i < n)
        {
            char c = sql[i];
            if (char.IsWhiteSpace(c)) { i++; space = true; continue; }
            if (c == '-' && i + 1 < n && sql[i + 1] == '-')
            {
                while (i < n && sql[i] != '\n') i++;
                space = true; continue;
            }
            if (c == '/' && i + 1 < n && sql[i + 1] == '*')
            {
                int depth = 0;
                while (i < n)
                {
                    if (sql[i] == '/' && i + 1 < n && sql[i + 1] == '*') { depth++; i += 2; continue; }
                    if (sql[i] == '*' && i + 1 < n && sql[i + 1] == '/') { depth--; i += 2; if (depth == 0) break; continue; }
                    i++;
                }
                space = true; continue;
            }
            var tok = new Tok { SpaceBefore = space };
            space = false;
            if ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\'')
            {
                i++; c = '\'';
            }
            if (c == '\'')
            {
                var sb = new StringBuilder();
                i++;
                while (i < n)
                {
                    if (sql[i] == '\'')
                    {
                        if (i + 1 < n && sql[i + 1] == '\'') { sb.Append('\''); i += 2; continue; }
                        i++; break;
                    }
                    sb.Append(sql[i++]);
                }
                tok.Kind = TokKind.String; tok.Text = sb.ToString();
            }
            else if (c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : '"';
                var sb = new StringBuilder();
                i++;
                while (i < n)
                {
                    if (sql[i] == close)
                    {
                        if (i + 1 < n && sql[i + 1] == close) { sb.Append(close); i += 2; continue; }
                        i++; break;
                    }
                    sb.Append(sql[i++]);
                }
                tok.Kind = TokKind.Ident; tok.Text = sb.ToString();
            }
            else if (c == '0' && i + 1 < n && (sql[i + 1] == 'x' || sql[i + 1] == 'X'))
            {
                int s = i; i += 2;
                while (i < n && Uri.IsHexDigit(sql[i])) i++;
                tok.Kind = TokKind.Binary; tok.Text = sql.Substring(s + 2, i - s - 2);
            }
            else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
            {
                int s = i;
                while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                if (i < n && (sql[i] == 'e' || sql[i] == 'E') && i + 1 < n && (char.IsDigit(sql[i + 1]) || ((sql[i + 1] == '-' || sql[i + 1] == '+') && i + 2 < n && char.IsDigit(sql[i + 2]))))
                {
                    i += 2;
                    while (i < n && char.IsDigit(sql[i])) i++;
                }
                tok.Kind = TokKind.Number; tok.Text = sql.Substring(s, i - s);
            }
            else if (c == '@' || c == '#')
            {
                int s = i;
                while (i < n && (sql[i] == c)) i++;
                while (i < n && IsWordChar(sql[i])) i++;
                tok.Kind = c == '@' ? TokKind.Variable : TokKind.Temp;
                tok.Text = sql.Substring(s, i - s);
                if (tok.Text.Length == 1) tok.Kind = TokKind.Symbol;
            }
            else if (c == '{' && i + 2 < n && char.IsDigit(sql[i + 1]))
            {
                // {0}: an EF Core raw SQL argument, left for EF Core to turn into a parameter.
                int s = i++;
                while (i < n && char.IsDigit(sql[i])) i++;
                if (i < n && sql[i] == '}') i++;
                tok.Kind = TokKind.Variable; tok.Text = sql.Substring(s, i - s);
            }
            else if (IsWordStart(c))
            {
                int s = i;
                while (i < n && IsWordChar(sql[i])) i++;
                tok.Kind = TokKind.Word; tok.Text = sql.Substring(s, i - s);
            }
            else
            {
                tok.Kind = TokKind.Symbol;
                string sym = c.ToString();
                foreach (var m in MultiSymbols)
                    if (string.CompareOrdinal(sql, i, m, 0, m.Length) == 0) { sym = m; break; }
                tok.Text = sym;
                i += sym.Length;
            }
            list.Add(tok);
        }
        return list;
    }

    private static bool IsWordStart(char c) => char.IsLetter(c) || c == '_';
    private static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '$';
}
