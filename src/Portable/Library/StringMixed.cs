/*
 * Orders strings that mix letters and numbers by walking both strings in step. A run of digits in
 * both is compared as one whole number, and every other character is compared singly by current
 * culture, ignoring case. A null string counts as empty.
 */
using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Compares names of letters and numbers so that the numbers sort by value (Q2 before Q10).
    /// </summary>
    public static class StringMixed
    {
        public static int DoCompare(string a, string b)
        {
            a = a ?? "";
            b = b ?? "";
            int ia = 0, ib = 0;
            while (ia < a.Length && ib < b.Length)
            {
                if (char.IsDigit(a[ia]) && char.IsDigit(b[ib]))
                {
                    int sa = ia, sb = ib;
                    while (ia < a.Length && char.IsDigit(a[ia])) ia++;
                    while (ib < b.Length && char.IsDigit(b[ib])) ib++;
                    // Leading zeros are dropped, so "007" and "7" tie.
                    string na = a.Substring(sa, ia - sa).TrimStart('0');
                    string nb = b.Substring(sb, ib - sb).TrimStart('0');
                    // After the zeros are gone, a longer run is the larger number, and runs of
                    // equal length compare digit by digit. This works for runs of any length
                    // without overflow. For "Q10" against "Q2", the runs "10" and "2" give 2 > 1,
                    // so the result is positive.
                    int c = na.Length != nb.Length ? na.Length.CompareTo(nb.Length) : string.CompareOrdinal(na, nb);
                    if (c != 0) return c;
                }
                else
                {
                    int c = string.Compare(a[ia].ToString(), b[ib].ToString(), StringComparison.CurrentCultureIgnoreCase);
                    if (c != 0) return c;
                    ia++;
                    ib++;
                }
            }
            // When one string runs out, what is left over decides: "Q2" against "Q2a" leaves 0
            // against 1, so the shorter string sorts first.
            return (a.Length - ia).CompareTo(b.Length - ib);
        }
    }
}
