// Stand-in for I2 Localization: the terms' translations for the current language.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace I2.Loc
{
    /// <summary>
    /// Terms come from the embedded resource "terms.csv" (header Key,English,Arabic,...), read on first use.
    /// </summary>
    public static class LocalizationManager
    {
        /// <summary>Set by the host; a column name of the terms CSV.</summary>
        public static string CurrentLanguage { get; set; } = "English";
        public static bool IsRight2Left => CurrentLanguage == "Arabic";

        static List<List<string>> rows;

        /// <summary>The term in the current language; empty for an unknown term.</summary>
        public static string GetTermTranslation(string term, bool fixForRTL, int maxLineLengthForRTL)
        {
            rows ??= ReadCsv(Load());
            int column = rows[0].IndexOf(CurrentLanguage);
            var row = rows.Find(r => r[0] == term);
            return row != null ? row[column] : string.Empty;
        }

        static string Load()
        {
            var assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => !a.IsDynamic && a.GetManifestResourceNames().Contains("terms.csv"));
            using var reader = new StreamReader(assembly.GetManifestResourceStream("terms.csv"));
            return reader.ReadToEnd();
        }

        /// <summary>Rows of fields; a field may be quoted, with "" for a quote inside.</summary>
        static List<List<string>> ReadCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') field.Append(text[++i]);
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',' || c == '\n')
                {
                    row.Add(field.ToString());
                    field.Clear();
                    if (c == '\n') { rows.Add(row); row = new List<string>(); }
                }
                else if (c != '\r') field.Append(c);
            }
            if (field.Length > 0 || row.Count > 0) { row.Add(field.ToString()); rows.Add(row); }
            return rows;
        }
    }
}
