// Plain stand-in for the ArcGIS Runtime's attribute filter (QueryParameters.WhereClause, FeatureLayer.DefinitionExpression):
// a small SQL where-clause reader with comparisons, LIKE, IN, IS NULL, UPPER/LOWER, AND, OR, NOT and parentheses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Esri.ArcGISRuntime.Data
{
    internal sealed class WhereClause
    {
        private readonly List<string> _tokens;
        private int _at;

        private WhereClause(string text)
        {
            _tokens = Tokenize(text);
        }

        /// <summary>The test that the clause makes of a feature; an empty clause lets every feature through.</summary>
        public static Func<Feature, bool> Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return f => true;
            var reader = new WhereClause(text);
            var test = reader.Or();
            if (reader._at != reader._tokens.Count)
                throw new ArgumentException($"Unexpected '{reader._tokens[reader._at]}' in where clause: {text}");
            return test;
        }

        private string Peek => _at < _tokens.Count ? _tokens[_at] : null;

        private bool Take(string keyword)
        {
            if (!string.Equals(Peek, keyword, StringComparison.OrdinalIgnoreCase))
                return false;
            _at++;
            return true;
        }

        private void Expect(string token)
        {
            if (!Take(token))
                throw new ArgumentException($"Expected '{token}' in where clause at '{Peek}'.");
        }

        private Func<Feature, bool> Or()
        {
            var left = And();
            while (Take("OR"))
            {
                var a = left;
                var b = And();
                left = f => a(f) || b(f);
            }
            return left;
        }

        private Func<Feature, bool> And()
        {
            var left = Not();
            while (Take("AND"))
            {
                var a = left;
                var b = Not();
                left = f => a(f) && b(f);
            }
            return left;
        }

        private Func<Feature, bool> Not()
        {
            if (Take("NOT"))
            {
                var inner = Not();
                return f => !inner(f);
            }
            if (Peek == "(")
            {
                _at++;
                var inner = Or();
                Expect(")");
                return inner;
            }
            return Comparison();
        }

        private Func<Feature, bool> Comparison()
        {
            var left = Value();
            var negate = Take("NOT");
            if (Take("LIKE"))
            {
                var pattern = Value();
                return f =>
                {
                    var value = left(f)?.ToString();
                    var like = pattern(f)?.ToString();
                    var match = value != null && like != null && Regex.IsMatch(value, LikeToRegex(like), RegexOptions.Singleline);
                    return match != negate;
                };
            }
            if (Take("IN"))
            {
                Expect("(");
                var items = new List<Func<Feature, object>>();
                if (Peek != ")")
                {
                    do items.Add(Value());
                    while (Take(","));
                }
                Expect(")");
                return f =>
                {
                    var value = left(f);
                    return items.Any(i => Compare(value, i(f)) == 0) != negate;
                };
            }
            if (Take("IS"))
            {
                var not = Take("NOT");
                Expect("NULL");
                return f => (left(f) == null) != not;
            }
            var op = Peek;
            if (!new[] { "=", "<>", "!=", "<", ">", "<=", ">=" }.Contains(op))
                throw new ArgumentException($"Expected a comparison in where clause at '{op}'.");
            _at++;
            var right = Value();
            return f =>
            {
                var c = Compare(left(f), right(f));
                if (c == null)
                    return false;
                switch (op)
                {
                    case "=": return c == 0;
                    case "<": return c < 0;
                    case ">": return c > 0;
                    case "<=": return c <= 0;
                    case ">=": return c >= 0;
                    default: return c != 0;
                }
            };
        }

        private Func<Feature, object> Value()
        {
            var token = Peek ?? throw new ArgumentException("The where clause ends too early.");
            _at++;
            if (token.StartsWith("'"))
            {
                var text = token.Substring(1, token.Length - 2).Replace("''", "'");
                return f => text;
            }
            if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                return f => number;
            if (Take("("))
            {
                var argument = Value();
                Expect(")");
                switch (token.ToUpperInvariant())
                {
                    case "UPPER": return f => argument(f)?.ToString().ToUpperInvariant();
                    case "LOWER": return f => argument(f)?.ToString().ToLowerInvariant();
                    default: throw new ArgumentException($"Unknown function {token} in where clause.");
                }
            }
            if (string.Equals(token, "NULL", StringComparison.OrdinalIgnoreCase))
                return f => null;
            return f => f.GetAttributeValue(token);
        }

        /// <summary>Numbers compare as numbers, anything else as text; null compares with nothing.</summary>
        private static int? Compare(object a, object b)
        {
            if (a == null || b == null)
                return null;
            if (IsNumber(a, out var x) && IsNumber(b, out var y))
                return x.CompareTo(y);
            return string.CompareOrdinal(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture));
        }

        private static bool IsNumber(object value, out double number)
        {
            number = 0;
            if (value is string || value is bool || value is Guid || value is DateTime)
                return value is string s && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            try
            {
                number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException)
            {
                return false;
            }
        }

        private static string LikeToRegex(string like)
        {
            var sb = new StringBuilder("^");
            foreach (var c in like)
                sb.Append(c == '%' ? ".*" : c == '_' ? "." : Regex.Escape(c.ToString()));
            return sb.Append('$').ToString();
        }

        private static List<string> Tokenize(string text)
        {
            var tokens = new List<string>();
            for (var i = 0; i < text.Length;)
            {
                var c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '\'')
                {
                    var end = i + 1;
                    while (end < text.Length && (text[end] != '\'' || (end + 1 < text.Length && text[end + 1] == '\'')))
                        end += text[end] == '\'' ? 2 : 1;
                    if (end >= text.Length)
                        throw new ArgumentException($"Unclosed text in where clause: {text}");
                    tokens.Add(text.Substring(i, end - i + 1));
                    i = end + 1;
                }
                else if ("<>!".IndexOf(c) >= 0 && i + 1 < text.Length && "=>".IndexOf(text[i + 1]) >= 0)
                {
                    tokens.Add(text.Substring(i, 2));
                    i += 2;
                }
                else if ("=<>(),".IndexOf(c) >= 0)
                {
                    tokens.Add(c.ToString());
                    i++;
                }
                else
                {
                    var start = i;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '.' || text[i] == '-'))
                        i++;
                    if (i == start)
                        throw new ArgumentException($"Unexpected '{c}' in where clause: {text}");
                    tokens.Add(text.Substring(start, i - start));
                }
            }
            return tokens;
        }
    }
}
