// Stand-in for SimpleJSON: a JSON parser and its node tree.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// An object, array or plain value. A missing key or index gives a node that compares equal to
    /// null (as JSON's null does) and reads as 0, false and null.
    /// </summary>
    public class JSONNode
    {
        static readonly JSONNode Missing = new JSONNode();
        Dictionary<string, JSONNode> fields;
        List<JSONNode> items;
        string value;
        bool isNull = true;

        public JSONNode this[string key] => fields != null && fields.TryGetValue(key, out var n) ? n : Missing;
        public JSONNode this[int index] => items != null && index >= 0 && index < items.Count ? items[index] : Missing;
        public float AsFloat => float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0;
        /// <summary>
        /// Only "true" or "false" text reads as a boolean here. SimpleJSON also reads any other
        /// non-empty value as true, so a field holding 1 gives false here and true there.
        /// </summary>
        public bool AsBool => bool.TryParse(value, out var b) && b;

        /// <summary>
        /// Here a cast is needed, while SimpleJSON converts a node to its string implicitly.
        /// </summary>
        public static explicit operator string(JSONNode n) => n?.value;

        static bool IsNull(object o) => o is null || o is JSONNode n && n.isNull;
        public static bool operator ==(JSONNode a, object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(JSONNode a, object b) => !(a == b);

        internal static JSONNode Parse(string s, ref int i)
        {
            var node = new JSONNode { isNull = false };
            Skip(s, ref i);
            char c = i < s.Length ? s[i] : '\0';
            if (c == '{')
            {
                node.fields = new Dictionary<string, JSONNode>();
                i++;
                if (Next(s, ref i, '}')) return node;
                do
                {
                    Skip(s, ref i);
                    string key = ParseString(s, ref i);
                    Expect(s, ref i, ':');
                    node.fields[key] = Parse(s, ref i);
                } while (Next(s, ref i, ','));
                Expect(s, ref i, '}');
            }
            else if (c == '[')
            {
                node.items = new List<JSONNode>();
                i++;
                if (Next(s, ref i, ']')) return node;
                do node.items.Add(Parse(s, ref i)); while (Next(s, ref i, ','));
                Expect(s, ref i, ']');
            }
            else if (c == '"') node.value = ParseString(s, ref i);
            else if (Literal(s, ref i, "true")) node.value = "true";
            else if (Literal(s, ref i, "false")) node.value = "false";
            else if (Literal(s, ref i, "null")) node.isNull = true;
            else
            {
                int start = i;
                while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
                node.value = s.Substring(start, i - start);
            }
            return node;
        }

        static string ParseString(string s, ref int i)
        {
            var sb = new StringBuilder();
            for (i++; i < s.Length && s[i] != '"'; i++)
            {
                if (s[i] != '\\') { sb.Append(s[i]); continue; }
                char e = s[++i];
                if (e == 'u') { sb.Append((char)Convert.ToInt32(s.Substring(i + 1, 4), 16)); i += 4; }
                else sb.Append(e switch { 'b' => '\b', 'f' => '\f', 'n' => '\n', 'r' => '\r', 't' => '\t', _ => e });
            }
            i++;
            return sb.ToString();
        }

        static void Skip(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

        static bool Next(string s, ref int i, char c)
        {
            Skip(s, ref i);
            if (i < s.Length && s[i] == c) { i++; return true; }
            return false;
        }

        static void Expect(string s, ref int i, char c) { if (!Next(s, ref i, c)) throw Error(s, i); }

        static bool Literal(string s, ref int i, string word)
        {
            if (string.CompareOrdinal(s, i, word, 0, word.Length) != 0) return false;
            i += word.Length;
            return true;
        }

        static FormatException Error(string s, int i) => new FormatException("Bad JSON at " + i + ": " + s);
    }

    public static class JSON
    {
        /// <summary>Parses the text into a node tree; null for empty text.</summary>
        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            int i = 0;
            return JSONNode.Parse(text, ref i);
        }
    }
}
