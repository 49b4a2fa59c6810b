// Stand-in for ArabicSupport.ArabicFixer (an asset, not on NuGet), written from Unicode's Arabic
// joining rules: a text mesh draws characters left to right without shaping, so Fix turns each Arabic
// letter into its presentation form (isolated, final, initial or medial; lam-alef as one ligature)
// and puts every line into visual order, keeping runs of Latin letters and digits readable.
using System.Collections.Generic;
using System.Linq;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        // Forms of each letter from U+0621 to U+064A, laid out in that order in Arabic Presentation
        // Forms-B from U+FE80: 1 never joins (hamza), 2 joins the letter before only (isolated,
        // final), 4 joins both sides (isolated, final, initial, medial), 0 has none.
        const string FormCounts = "122224242444442222444444440000004444444224";
        const char Lam = '\u0644', Tatweel = '\u0640';
        static readonly Dictionary<char, int> FirstForm = new Dictionary<char, int>();
        static readonly Dictionary<char, char> LamAlef = new Dictionary<char, char>
        {
            { '\u0622', '\uFEF5' }, { '\u0623', '\uFEF7' }, { '\u0625', '\uFEF9' }, { '\u0627', '\uFEFB' }
        };
        const string Mirrored = "()[]{}<>";

        static ArabicFixer()
        {
            int form = 0xFE80;
            for (int i = 0; i < FormCounts.Length; i++)
            {
                if (FormCounts[i] == '0') continue;
                FirstForm[(char)(0x0621 + i)] = form;
                form += FormCounts[i] - '0';
            }
        }

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            if (string.IsNullOrEmpty(str)) return str;
            return string.Join("\n", str.Split('\n').Select(line => FixLine(line, showTashkeel, useHinduNumbers)));
        }

        static int Forms(char c) { return c >= '\u0621' && c <= '\u064A' ? FormCounts[c - 0x0621] - '0' : 0; }
        static bool JoinsBoth(char c) { return Forms(c) == 4 || c == Tatweel; }
        static bool JoinsBefore(char c) { return Forms(c) >= 2 || c == Tatweel; }
        static bool IsTashkeel(char c) { return (c >= '\u064B' && c <= '\u0652') || c == '\u0670'; }
        static bool IsRtl(char c) { return ((c >= '\u0600' && c <= '\u06FF') || (c >= '\uFB50' && c <= '\uFEFF')) && !char.IsDigit(c); }
        static bool IsLtr(char c) { return char.IsLetterOrDigit(c) && !IsRtl(c); }

        static string FixLine(string line, bool showTashkeel, bool useHinduNumbers)
        {
            if (!line.Any(IsRtl)) return line;

            // Shape, in logical order: one cluster per shown character, marks kept after their letter.
            List<string> clusters = new List<string>();
            int skip = -1;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (IsTashkeel(c))
                {
                    if (!showTashkeel) continue;
                    if (clusters.Count == 0) clusters.Add("");
                    clusters[clusters.Count - 1] += c;
                    continue;
                }
                if (i == skip) continue;
                if (useHinduNumbers && c >= '0' && c <= '9') c = (char)(0x0660 + c - '0');
                if (!FirstForm.ContainsKey(c))
                {
                    clusters.Add(c.ToString());
                    continue;
                }
                int prev = i - 1, next = i + 1;
                while (prev >= 0 && IsTashkeel(line[prev])) prev--;
                while (next < line.Length && IsTashkeel(line[next])) next++;
                bool joinsPrev = prev >= 0 && JoinsBoth(line[prev]) && JoinsBefore(c);
                char ligature;
                if (c == Lam && next < line.Length && LamAlef.TryGetValue(line[next], out ligature))
                {
                    clusters.Add(((char)(ligature + (joinsPrev ? 1 : 0))).ToString());
                    skip = next;
                    continue;
                }
                bool joinsNext = JoinsBoth(c) && next < line.Length && JoinsBefore(line[next]);
                int offset = joinsPrev ? (joinsNext ? 3 : 1) : (joinsNext ? 2 : 0);
                clusters.Add(((char)(FirstForm[c] + offset)).ToString());
            }

            // Visual order: reverse the line, then turn each left-to-right run (with the neutrals
            // inside it) back; brackets outside those runs are mirrored.
            clusters.Reverse();
            for (int i = 0; i < clusters.Count; i++)
            {
                if (!IsLtr(clusters[i][0]))
                {
                    int m = clusters[i].Length == 1 ? Mirrored.IndexOf(clusters[i][0]) : -1;
                    if (m >= 0) clusters[i] = Mirrored[m ^ 1].ToString();
                    continue;
                }
                int end = i;
                for (int j = i + 1; j < clusters.Count && !IsRtl(clusters[j][0]); j++)
                    if (IsLtr(clusters[j][0])) end = j;
                clusters.Reverse(i, end - i + 1);
                i = end;
            }
            return string.Concat(clusters);
        }
    }
}
