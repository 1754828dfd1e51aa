// Stand-in for Jet and SQL Server: rewrites their SQL dialect into SQLite's before it runs, and
// supplies the server functions the given SQL calls. Not a SQL Server or Jet implementation.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace DataProviders
{
    internal static class Dialect
    {
        internal const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>True for each character that is SQL code, false inside '…', "…" and […].</summary>
        internal static bool[] CodeMask(string sql)
        {
            bool[] code = new bool[sql.Length];
            char close = '\0';
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (close != '\0')
                {
                    if (c == close) close = '\0';
                    continue;
                }
                if (c == '\'' || c == '"') close = c;
                else if (c == '[') close = ']';
                else code[i] = true;
            }
            return code;
        }

        private static string ReplaceInCode(string sql, string pattern, MatchEvaluator evaluator)
        {
            bool[] code = CodeMask(sql);
            return Regex.Replace(sql, pattern, m => code[m.Index] ? evaluator(m) : m.Value, RegexOptions.IgnoreCase);
        }

        public static string Rewrite(string sql)
        {
            sql = ReplaceInCode(sql, @"#(\d{4}-\d{1,2}-\d{1,2}(?:\s+\d{1,2}:\d{1,2}(?::\d{1,2})?)?)#",
                m => "'" + DateTime.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture).ToString(DateFormat) + "'");
            sql = ReplaceInCode(sql, @"\bdbo\.", m => "");
            sql = ReplaceInCode(sql, @"\bIsNull\s*\(", m => "ifnull(");
            sql = ReplaceInCode(sql, @"\bIDENT_CURRENT\s*\(\s*'([^']*)'\s*\)",
                m => "ifnull((SELECT seq FROM sqlite_sequence WHERE name = '" + m.Groups[1].Value + "' COLLATE NOCASE), 1)");
            sql = ReplaceInCode(sql, @"@@IDENTITY\b|\bSCOPE_IDENTITY\s*\(\s*\)", m => "last_insert_rowid()");
            sql = ReplaceInCode(sql, @"\b(DateAdd|DateName|DatePart|DateDiff)\s*\(\s*(\w+)\s*,", m => m.Groups[1].Value + "('" + m.Groups[2].Value + "',");
            return RewriteTop(sql);
        }

        /// <summary>SELECT TOP n … becomes SELECT … LIMIT n, the LIMIT closing that same SELECT.</summary>
        private static string RewriteTop(string sql)
        {
            while (true)
            {
                bool[] code = CodeMask(sql);
                Match last = null;
                foreach (Match m in Regex.Matches(sql, @"\bselect\s+(distinct\s+)?(top\s+\(?\s*(\d+)\s*\)?)", RegexOptions.IgnoreCase))
                    if (code[m.Index]) last = m;
                if (last == null) return sql;
                Group top = last.Groups[2];
                int end = top.Index + top.Length, depth = 0;
                for (; end < sql.Length; end++)
                {
                    if (!code[end]) continue;
                    char c = sql[end];
                    if (c == '(') depth++;
                    else if (c == ')' && depth-- == 0) break;
                    else if (c == ';' && depth == 0) break;
                }
                sql = sql.Substring(0, top.Index) + sql.Substring(top.Index + top.Length, end - top.Index - top.Length)
                    + " LIMIT " + last.Groups[3].Value + " " + sql.Substring(end);
            }
        }

        /// <summary>Splits a batch at the semicolons that stand outside literals and parentheses.</summary>
        public static List<string> Split(string sql)
        {
            List<string> parts = new List<string>();
            bool[] code = CodeMask(sql);
            int start = 0, depth = 0;
            for (int i = 0; i <= sql.Length; i++)
            {
                if (i < sql.Length && !code[i]) continue;
                char c = i < sql.Length ? sql[i] : ';';
                if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (c == ';' && depth <= 0)
                {
                    string part = sql.Substring(start, i - start);
                    if (part.Trim() != "") parts.Add(part);
                    start = i + 1;
                }
            }
            return parts;
        }

        /// <summary>The distinct @names in the code of a statement, spelled as written.</summary>
        public static List<string> Placeholders(string sql)
        {
            bool[] code = CodeMask(sql);
            List<string> names = new List<string>();
            foreach (Match m in Regex.Matches(sql, @"(?<![@\w])@(\w+)"))
                if (code[m.Index] && !names.Contains(m.Groups[1].Value)) names.Add(m.Groups[1].Value);
            return names;
        }

        public static void RegisterFunctions(SqliteConnection conn)
        {
            // Returns local time as text in DateFormat, unlike SQL Server's GETDATE, which returns
            // a datetime value.
            conn.CreateFunction("GetDate", () => DateTime.Now.ToString(DateFormat), false);
            conn.CreateFunction("DateAdd", (string part, object n, object date) =>
            {
                DateTime d = ToDate(date);
                if (d == DateTime.MinValue) return null;
                int count = Convert.ToInt32(n, CultureInfo.InvariantCulture);
                switch (part.ToLowerInvariant())
                {
                    case "year": case "yy": case "yyyy": d = d.AddYears(count); break;
                    case "month": case "mm": case "m": d = d.AddMonths(count); break;
                    // Any other part, such as hour or week, adds days in this stub, unlike SQL
                    // Server's DATEADD, which adds that unit.
                    default: d = d.AddDays(count); break;
                }
                return d.ToString(DateFormat);
            }, true);
            // SQL Server's DateName gives the month's name; year and day stay numbers here, so that
            // they compare with numbers as SQL Server compares their digits.
            conn.CreateFunction("DateName", (string part, object date) =>
            {
                object value = DatePart(part, date);
                bool month = Array.IndexOf(new[] { "month", "mm", "m" }, part.ToLowerInvariant()) >= 0;
                return value != null && month ? ToDate(date).ToString("MMMM", CultureInfo.InvariantCulture) : value;
            }, true);
            conn.CreateFunction("DatePart", (string part, object date) => DatePart(part, date), true);
            conn.CreateFunction("Year", (object date) => DatePart("year", date), true);
            conn.CreateFunction("Month", (object date) => DatePart("month", date), true);
            conn.CreateFunction("Day", (object date) => DatePart("day", date), true);
            conn.CreateFunction("Format", (object date, string format) =>
            {
                DateTime d = ToDate(date);
                if (d == DateTime.MinValue) return null;
                StringBuilder sb = new StringBuilder(format.ToLowerInvariant());
                // Only yyyy, mm and dd are filled in, and every other letter stays as text in
                // lower case. A value that is not a date gives null. Jet's Format also handles
                // time parts and numbers.
                sb.Replace("yyyy", d.ToString("yyyy")).Replace("mm", d.ToString("MM")).Replace("dd", d.ToString("dd"));
                return sb.ToString();
            }, true);
            conn.CreateFunction("GetDistance", (double lng1, double lat1, double lng2, double lat2) =>
            {
                double rad = Math.PI / 180;
                double a = Math.Pow(Math.Sin((lat2 - lat1) * rad / 2), 2)
                    + Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Pow(Math.Sin((lng2 - lng1) * rad / 2), 2);
                return 2 * 6378.137 * Math.Asin(Math.Sqrt(a));
            }, true);
        }

        private static object DatePart(string part, object date)
        {
            DateTime d = ToDate(date);
            if (d == DateTime.MinValue) return null;
            switch (part.ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return d.Year;
                case "month": case "mm": case "m": return d.Month;
                // Any other part gives the day in this stub, where SQL Server's DATEPART gives the
                // part that was asked for.
                default: return d.Day;
            }
        }

        private static DateTime ToDate(object value)
        {
            DateTime d;
            if (value is DateTime) return (DateTime)value;
            if (value != null && value != DBNull.Value
                && DateTime.TryParse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return d;
            return DateTime.MinValue;
        }
    }
}
