/*
 * Turns a CL script into the .stpn output. PP_Initialise names the output and log from the script
 * path, and PP_NoCompile then takes the text and passes it to Expand. Expand walks each line,
 * copying plain text, sending [*...] to DoCommand and [...] to Evaluate. An include goes through
 * Include and FindInclude and back into Expand one level deeper. One case-insensitive counters
 * dictionary and one output builder serve the whole run, so a counter set in an included file
 * keeps its value in the lines after the include.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace VeldaTro.Britenix.CL
{
    /// <summary>
    /// The internal pre-processor. It turns a CL script into the .stpn file the engine runs:
    /// [*include file] and [*insert file] put in another script, [*set n = 1 + m] sets a counter,
    /// [+n] and [-n] step a counter and give its value, [n] gives its value. A backtick escapes
    /// the next character. Faults go to the log and the output is not written.
    /// </summary>
    public static class PP_Main
    {
        /// <summary>
        /// The main script runs at depth 0 and Include refuses once depth reaches 16, so at most 16
        /// levels of included files sit below it. This also stops a file that includes itself from
        /// recursing forever.
        /// </summary>
        private const int MaxIncludeDepth = 16;

        /// <summary>
        /// Names the output ("Survey.stpx" gives "Survey.stpn") and the log ("Survey Log.txt"), and
        /// removes an old log.
        /// </summary>
        public static void PP_Initialise(CLDetails cld, bool searchSubFolders)
        {
            cld.SearchSubFolders = searchSubFolders;
            // Passing null as the extension strips it: "C:\a\Survey.stpx" gives the stem
            // "C:\a\Survey".
            string stem = Path.ChangeExtension(cld.StrScriptFullName, null);
            cld.StrPPOutFullName = stem + ".stpn";
            cld.StrLogFullName = stem + " Log.txt";
            // A successful run writes no log, so an old log is deleted here rather than left to
            // describe an earlier run.
            if (File.Exists(cld.StrLogFullName))
                File.Delete(cld.StrLogFullName);
        }

        /// <summary>
        /// Pre-processes the script without compiling it; true when the .stpn file was written.
        /// </summary>
        public static bool PP_NoCompile(CLDetails cld)
        {
            // Without a prior PP_Initialise the names are made here, with no sub-folder search.
            if (string.IsNullOrEmpty(cld.StrPPOutFullName))
                PP_Initialise(cld, false);
            List<string> faults = new List<string>();
            StringBuilder sbOut = new StringBuilder();
            try
            {
                // Only null falls back to reading the file; an empty StrWholeScript gives no lines
                // and an empty .stpn.
                string text = cld.StrWholeScript ?? ReadScript(cld.StrScriptFullName, cld.IsUnicode);
                Dictionary<string, long> counters = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
                Expand(cld, text, cld.StrScriptFullName, 0, counters, sbOut, faults);
            }
            catch (Exception exc)
            {
                // Exceptions from nested includes also land here, such as a read or folder-search
                // error. They end the whole expansion and are logged under the main script's name.
                faults.Add(cld.StrScriptFullName + ": " + exc.Message);
            }
            if (faults.Count > 0)
            {
                // On any fault only the log is written; the .stpn output is not touched.
                File.WriteAllLines(cld.StrLogFullName, faults, new UTF8Encoding(true));
                return false;
            }
            // The same IsUnicode choice that ReadScript uses for reading: UTF-8 with a byte-order
            // mark, otherwise Encoding.Default.
            Encoding enc = cld.IsUnicode ? new UTF8Encoding(true) : Encoding.Default;
            File.WriteAllText(cld.StrPPOutFullName, sbOut.ToString(), enc);
            return true;
        }

        private static string ReadScript(string strFile, bool isUnicode)
        {
            return isUnicode ? File.ReadAllText(strFile) : File.ReadAllText(strFile, Encoding.Default);
        }

        private static void Expand(CLDetails cld, string text, string strFile, int depth,
            Dictionary<string, long> counters, StringBuilder sbOut, List<string> faults)
        {
            // Only CRLF is normalised; a lone CR stays inside the line text.
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            // A final line break gives an empty last item, which is not a line of its own.
            int count = lines.Length > 0 && lines[lines.Length - 1].Length == 0 ? lines.Length - 1 : lines.Length;
            for (int n = 0; n < count; n++)
            {
                PPScriptProgress where = new PPScriptProgress(strFile, n + 1);
                string line = lines[n];
                StringBuilder sbLine = new StringBuilder();
                // A line holding "[*" is dropped when nothing but whitespace is left after its
                // commands. Command lines therefore leave no blank lines, while a blank line
                // without a command is kept.
                bool onlyCommands = line.Contains("[*");
                int i = 0;
                while (i < line.Length)
                {
                    char c = line[i];
                    // The backtick and the character after it are both copied, and that character
                    // is not parsed, so `[ starts no reference. A backtick at the end of a line is
                    // copied as an ordinary character.
                    if (c == '`' && i + 1 < line.Length)
                    {
                        sbLine.Append(c).Append(line[i + 1]);
                        i += 2;
                        continue;
                    }
                    if (c != '[')
                    {
                        sbLine.Append(c);
                        i++;
                        continue;
                    }
                    // The first ']' ends the reference, so brackets do not nest: "[a[b]" gives the
                    // inside "a[b".
                    int close = line.IndexOf(']', i + 1);
                    if (close < 0)
                    {
                        faults.Add(where + ": ] missing");
                        // The rest of the line is copied unparsed after a missing ']'.
                        sbLine.Append(line.Substring(i));
                        break;
                    }
                    string inside = line.Substring(i + 1, close - i - 1).Trim();
                    i = close + 1;
                    if (inside.StartsWith("*"))
                    {
                        string strInclude = DoCommand(inside.Substring(1).Trim(), where, counters, faults);
                        if (strInclude != null)
                        {
                            // Text before the include is written as its own line so the included
                            // lines follow it. Text after the include stays in sbLine and comes
                            // out after the included content.
                            if (sbLine.ToString().Trim().Length > 0)
                                sbOut.AppendLine(sbLine.ToString());
                            sbLine.Clear();
                            Include(cld, strInclude, strFile, depth, where, counters, sbOut, faults);
                        }
                        continue;
                    }
                    // A null result (a fault) adds nothing. With n = 3, "[+n]" sets n to 4 and
                    // appends "4".
                    string strValue = Evaluate(inside, where, counters, faults, true);
                    if (strValue != null)
                        sbLine.Append(strValue);
                }
                if (onlyCommands && sbLine.ToString().Trim().Length == 0)
                    continue;
                sbOut.AppendLine(sbLine.ToString());
            }
        }

        /// <summary>
        /// Carries out a [*...] command; returns the file to include, or null.
        /// </summary>
        private static string DoCommand(string command, PPScriptProgress where,
            Dictionary<string, long> counters, List<string> faults)
        {
            // The first space or tab splits the word: "include 'a b.stp'" gives the word "include"
            // and the rest "'a b.stp'". Trimming the quotes then leaves "a b.stp".
            int space = command.IndexOfAny(new[] { ' ', '\t' });
            string word = (space < 0 ? command : command.Substring(0, space)).ToLowerInvariant();
            string rest = space < 0 ? "" : command.Substring(space + 1).Trim();
            if (word == "include" || word == "insert")
            {
                if (rest.Length == 0)
                {
                    faults.Add(where + ": " + word + " needs a file name");
                    return null;
                }
                return rest.Trim('\'', '"');
            }
            if (word == "set")
            {
                int equals = rest.IndexOf('=');
                string name = equals < 0 ? "" : rest.Substring(0, equals).Trim();
                if (name.Length == 0)
                {
                    faults.Add(where + ": set needs name = value");
                    return null;
                }
                // Stepping is off here, so the right side is a plain expression. With m = 2, "n =
                // 1 + m" gives "3", which is parsed back into n.
                string strValue = Evaluate(rest.Substring(equals + 1), where, counters, faults, false);
                if (strValue != null)
                    counters[name] = long.Parse(strValue);
                return null;
            }
            faults.Add(where + ": unknown command " + word);
            return null;
        }

        /// <summary>
        /// Works out "n", "+n", "-n" (steps n first when asked) or "a + 2 * b", left to right.
        /// </summary>
        private static string Evaluate(string expr, PPScriptProgress where,
            Dictionary<string, long> counters, List<string> faults, bool allowStep)
        {
            expr = expr.Trim();
            // Length > 1 keeps a lone "+" or "-" out of this path. The name after the sign is
            // trimmed, so "- n" steps n.
            if (allowStep && expr.Length > 1 && (expr[0] == '+' || expr[0] == '-'))
            {
                string name = expr.Substring(1).Trim();
                if (!counters.ContainsKey(name))
                {
                    faults.Add(where + ": unknown name " + name);
                    return null;
                }
                // The step happens before the value is read, so the new value is returned: n = 3
                // gives "4" for +n and "2" for -n.
                counters[name] += expr[0] == '+' ? 1 : -1;
                return counters[name].ToString();
            }
            // There is no precedence, only left to right. With a = 1 and b = 3, "a + 2 * b" gives
            // 1, then 3, then 9. An empty expression never enters the loop and gives "0", so "[]"
            // writes 0.
            long total = 0;
            char op = '+';
            int i = 0;
            while (i < expr.Length)
            {
                while (i < expr.Length && char.IsWhiteSpace(expr[i]))
                    i++;
                bool negative = false;
                // A '-' at the start or just after an operator negates the next item: "5 * -2"
                // gives -10.
                if (i < expr.Length && expr[i] == '-')
                {
                    negative = true;
                    i++;
                }
                int start = i;
                while (i < expr.Length && "+-*/".IndexOf(expr[i]) < 0)
                    i++;
                string item = expr.Substring(start, i - start).Trim();
                long value;
                // A numeric literal is tried before a counter name.
                if (!long.TryParse(item, out value))
                {
                    if (!counters.TryGetValue(item, out value))
                    {
                        faults.Add(where + ": unknown name " + item);
                        return null;
                    }
                }
                if (negative)
                    value = -value;
                switch (op)
                {
                    case '+': total += value; break;
                    case '-': total -= value; break;
                    case '*': total *= value; break;
                    case '/':
                        if (value == 0)
                        {
                            faults.Add(where + ": division by 0");
                            return null;
                        }
                        // Integer division truncates toward zero: 7 / 2 gives 3.
                        total /= value;
                        break;
                }
                if (i < expr.Length)
                    op = expr[i++];
            }
            return total.ToString();
        }

        private static void Include(CLDetails cld, string strName, string strFrom, int depth, PPScriptProgress where,
            Dictionary<string, long> counters, StringBuilder sbOut, List<string> faults)
        {
            if (depth >= MaxIncludeDepth)
            {
                faults.Add(where + ": includes nested too deeply");
                return;
            }
            // The search starts beside the including file, not the main script.
            string strFound = FindInclude(cld, strName, strFrom);
            if (strFound == null)
            {
                faults.Add(where + ": file not found " + strName);
                return;
            }
            // The found path becomes strFile, so nested includes resolve against this file's
            // folder and faults name this file.
            Expand(cld, ReadScript(strFound, cld.IsUnicode), strFound, depth + 1, counters, sbOut, faults);
        }

        /// <summary>
        /// Looks beside the including file (then in its sub-folders when asked), trying .stp and
        /// .stpu when the name has no extension.
        /// </summary>
        private static string FindInclude(CLDetails cld, string strName, string strFrom)
        {
            string strDir = Path.GetDirectoryName(Path.GetFullPath(strFrom));
            List<string> names = new List<string> { strName };
            // A name with no extension is tried as given, then with .stp, then with .stpu.
            if (!Path.HasExtension(strName))
            {
                names.Add(strName + ".stp");
                names.Add(strName + ".stpu");
            }
            foreach (string name in names)
            {
                string strFull = Path.Combine(strDir, name);
                if (File.Exists(strFull))
                    return strFull;
            }
            // Rooted names are not searched for in sub-folders. Path.GetFileName drops any folder
            // part, so "sub\a.stp" matches an a.stp anywhere below; the first hit that GetFiles
            // returns is used.
            if (cld.SearchSubFolders && !Path.IsPathRooted(strName))
                foreach (string name in names)
                {
                    string[] found = Directory.GetFiles(strDir, Path.GetFileName(name), SearchOption.AllDirectories);
                    if (found.Length > 0)
                        return found[0];
                }
            return null;
        }
    }
}
