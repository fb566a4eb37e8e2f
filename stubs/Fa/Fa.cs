// Stand-in for the Persian text fixer (Fa) that the game uses because Unity's text renderer draws
// left to right and knows no Arabic-script shaping. It puts each Persian / Arabic letter in its
// contextual presentation form (isolated, final, initial, medial; lam-alef as one ligature) and
// then orders each line right to left, leaving runs of digits and Latin text in reading order.
// The game calls it three ways: Fa.faConvert(s), s.faConvert() and System.Collections.Fa.faConvert(s).
using System.Collections.Generic;
using System.Text;

public static class Fa
{
    // letter -> isolated, final, initial, medial (0 where the letter has no such form)
    static readonly Dictionary<char, char[]> forms = new Dictionary<char, char[]>();
    static readonly Dictionary<char, char[]> lamAlef = new Dictionary<char, char[]>
    {
        ['\u0622'] = new[] { '\uFEF5', '\uFEF6' }, ['\u0623'] = new[] { '\uFEF7', '\uFEF8' },
        ['\u0625'] = new[] { '\uFEF9', '\uFEFA' }, ['\u0627'] = new[] { '\uFEFB', '\uFEFC' },
    };

    static Fa()
    {
        // Arabic letters in Unicode order with the first code of their forms and how many forms they have.
        (char letter, int first, int count)[] basic =
        {
            ('\u0621', 0xFE80, 1), ('\u0622', 0xFE81, 2), ('\u0623', 0xFE83, 2), ('\u0624', 0xFE85, 2), ('\u0625', 0xFE87, 2),
            ('\u0626', 0xFE89, 4), ('\u0627', 0xFE8D, 2), ('\u0628', 0xFE8F, 4), ('\u0629', 0xFE93, 2), ('\u062A', 0xFE95, 4),
            ('\u062B', 0xFE99, 4), ('\u062C', 0xFE9D, 4), ('\u062D', 0xFEA1, 4), ('\u062E', 0xFEA5, 4), ('\u062F', 0xFEA9, 2),
            ('\u0630', 0xFEAB, 2), ('\u0631', 0xFEAD, 2), ('\u0632', 0xFEAF, 2), ('\u0633', 0xFEB1, 4), ('\u0634', 0xFEB5, 4),
            ('\u0635', 0xFEB9, 4), ('\u0636', 0xFEBD, 4), ('\u0637', 0xFEC1, 4), ('\u0638', 0xFEC5, 4), ('\u0639', 0xFEC9, 4),
            ('\u063A', 0xFECD, 4), ('\u0641', 0xFED1, 4), ('\u0642', 0xFED5, 4), ('\u0643', 0xFED9, 4), ('\u0644', 0xFEDD, 4),
            ('\u0645', 0xFEE1, 4), ('\u0646', 0xFEE5, 4), ('\u0647', 0xFEE9, 4), ('\u0648', 0xFEED, 2), ('\u0649', 0xFEEF, 2),
            ('\u064A', 0xFEF1, 4),
            // Persian letters
            ('\u067E', 0xFB56, 4), ('\u0686', 0xFB7A, 4), ('\u0698', 0xFB8A, 2), ('\u06A9', 0xFB8E, 4), ('\u06AF', 0xFB92, 4),
            ('\u06CC', 0xFBFC, 4),
        };
        foreach (var (letter, first, count) in basic)
        {
            var f = new char[4];
            for (int i = 0; i < count; i++) f[i] = (char)(first + i);
            forms[letter] = f;
        }
    }

    static bool Transparent(char c) => c >= '\u064B' && c <= '\u0652' || c == '\u0670';
    static bool Arabic(char c) => c >= '\u0600' && c <= '\u06FF' || c >= '\uFB50' && c <= '\uFEFC';
    static bool JoinsNext(char c) => c == '\u0640' || forms.TryGetValue(c, out var f) && f[2] != 0;
    static bool JoinsPrevious(char c) => c == '\u0640' || forms.TryGetValue(c, out var f) && f[1] != 0;
    static bool Ltr(char c) => c < 128 && char.IsLetterOrDigit(c) || c >= '\u06F0' && c <= '\u06F9' || c >= '\u0660' && c <= '\u0669';

    public static string faConvert(this string text)
    {
        if (string.IsNullOrEmpty(text)) return text;
        var lines = text.Split('\n');
        for (int i = 0; i < lines.Length; i++) lines[i] = Order(Shape(lines[i]));
        return string.Join("\n", lines);
    }

    static char Neighbour(string s, int i, int step)
    {
        for (i += step; i >= 0 && i < s.Length; i += step)
            if (!Transparent(s[i])) return s[i];
        return '\0';
    }

    static string Shape(string s)
    {
        var sb = new StringBuilder(s.Length);
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            if (!forms.TryGetValue(c, out var f)) { sb.Append(c); continue; }
            bool fromPrevious = JoinsNext(Neighbour(s, i, -1));
            char next = Neighbour(s, i, 1);
            if (c == '\u0644' && lamAlef.TryGetValue(next, out var ligature))
            {
                sb.Append(ligature[fromPrevious ? 1 : 0]);
                i = s.IndexOf(next, i + 1);
                continue;
            }
            bool toNext = f[2] != 0 && JoinsPrevious(next);
            char shaped = fromPrevious && toNext ? f[3] : fromPrevious ? f[1] : toNext ? f[2] : f[0];
            sb.Append(shaped != 0 ? shaped : f[0]);
        }
        return sb.ToString();
    }

    static char Mirror(char c) => c switch { '(' => ')', ')' => '(', '[' => ']', ']' => '[', '{' => '}', '}' => '{', '<' => '>', '>' => '<', '«' => '»', '»' => '«', _ => c };

    /// <summary>Right-to-left order for a left-to-right renderer: characters reversed, runs of Latin
    /// and digits (with the spaces and signs between them) kept as they read.</summary>
    static string Order(string s)
    {
        bool anyArabic = false;
        foreach (char c in s) anyArabic |= Arabic(c);
        if (!anyArabic) return s;
        var sb = new StringBuilder(s.Length);
        int end = s.Length;
        while (end > 0)
        {
            int i = end - 1;
            if (!Ltr(s[i])) { sb.Append(Mirror(s[i])); end = i; continue; }
            int start = i;
            for (int j = i - 1; j >= 0 && !Arabic(s[j]); j--)
                if (Ltr(s[j])) start = j;
            sb.Append(s, start, end - start);
            end = start;
        }
        return sb.ToString();
    }
}

namespace System.Collections
{
    /// <summary>The same fixer reached through System.Collections, as some files call it.</summary>
    public static class Fa
    {
        public static string faConvert(string text) => global::Fa.faConvert(text);
    }
}
