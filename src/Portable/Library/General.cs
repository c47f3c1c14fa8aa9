using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Small helpers used across the program: XML extra types, widths of numbers, serial names and
    /// splitting of script text.
    /// </summary>
    public static class General
    {
        private static Type[] extraTypes;

        /// <summary>
        /// The derived model types (entries, responses, definitions, filters, formats) that
        /// XmlSerializer must know to read and write a project or a clipboard object.
        /// </summary>
        public static Type[] GetExtraTypes()
        {
            if (extraTypes == null)
            {
                Type[] bases = { typeof(Entry), typeof(Response), typeof(DefTest), typeof(DefArith),
                    typeof(BaseFilter), typeof(FormatInfo), typeof(FormatSetting) };
                // Where WPF is missing (Mono) the window types fail to load; the model types still do.
                Type[] types;
                try { types = typeof(Entry).Assembly.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
                extraTypes = types
                    .Where(t => { try { return t.IsPublic && t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition
                        && !bases.Contains(t) && bases.Any(b => b.IsAssignableFrom(t))
                        && t.GetConstructor(Type.EmptyTypes) != null; } catch { return false; } })
                    .OrderBy(t => t.FullName)
                    .ToArray();
            }
            return extraTypes;
        }

        /// <summary>The largest number with the given count of digits, e.g. 4 gives 9999.</summary>
        public static long GetMaxLong(int digits)
        {
            long max = 0;
            for (int i = 0; i < digits && max < long.MaxValue / 10; i++)
                max = max * 10 + 9;
            return max;
        }

        /// <summary>The largest whole number a data field of the given width can hold.</summary>
        public static long MaxIntegerInData(int width)
        {
            return GetMaxLong(width);
        }

        /// <summary>How many digits a value needs, at least 1; a minus sign counts as a digit.</summary>
        public static int DigitsNeeded(long value)
        {
            return value.ToString(System.Globalization.CultureInfo.InvariantCulture).Length;
        }

        /// <summary>Length of a text, 0 for null.</summary>
        public static int TextLength(string text)
        {
            return text?.Length ?? 0;
        }

        /// <summary>True for "Serial" or "Serial (name)", in any case.</summary>
        public static bool IsSerialName(this string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return false;
            string s = name.Trim();
            if (string.Compare(s, EntryConstants.SerialName, StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            return s.StartsWith(EntryConstants.SerialName + " (", StringComparison.OrdinalIgnoreCase) && s.EndsWith(")");
        }

        /// <summary>
        /// Removes spaces and tabs if noSpaces, makes the text upper case if upper. Line breaks are kept.
        /// </summary>
        public static string StripText(string text, bool upper, bool noSpaces)
        {
            if (text == null)
                return "";
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (noSpaces && (c == ' ' || c == '\t'))
                    continue;
                sb.Append(upper ? char.ToUpperInvariant(c) : c);
            }
            return sb.ToString();
        }

        /// <summary>Splits at the separator and at line breaks; the parts are trimmed.</summary>
        public static string[] SplitText(string text, char separator)
        {
            if (text == null)
                return new string[0];
            List<string> parts = new List<string>();
            foreach (string part in text.Split(separator, '\r', '\n'))
                parts.Add(part.Trim());
            return parts.ToArray();
        }
    }
}
