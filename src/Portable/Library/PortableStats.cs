using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Statistics and significance tests of a drilled table. Means use the scores of the
    /// responses; tests are two-tailed z tests at the levels of the SLA, SLB and SLC formats
    /// (101 means off). Column letters A, B … name the normal columns in markers.
    /// </summary>
    public static class PortableStats
    {
        /// <summary>
        /// Mean, standard deviation and base of the row scores in every column.
        /// </summary>
        public static void StatsCalculateVertical(TableFigures tf)
        {
            double[,] n = tf.Counts;
            tf.ColumnMeans = new double[tf.NumCols];
            tf.ColumnSDs = new double[tf.NumCols];
            tf.ColumnStatsBases = new double[tf.NumCols];
            for (int c = 0; c < tf.NumCols; c++)
                MeanSD(i => Score(tf.TrdRows, i), i => n[i, c], tf.TrdRows.NumNormal, out tf.ColumnMeans[c], out tf.ColumnSDs[c], out tf.ColumnStatsBases[c]);
        }

        /// <summary>
        /// Mean, standard deviation and base of the column scores in every row.
        /// </summary>
        public static void StatsCalculateHorizontal(TableFigures tf)
        {
            double[,] n = tf.Counts;
            tf.RowMeans = new double[tf.NumRows];
            tf.RowSDs = new double[tf.NumRows];
            tf.RowStatsBases = new double[tf.NumRows];
            for (int r = 0; r < tf.NumRows; r++)
                MeanSD(i => Score(tf.TrdCols, i), i => n[r, i], tf.TrdCols.NumNormal, out tf.RowMeans[r], out tf.RowSDs[r], out tf.RowStatsBases[r]);
        }

        /// <summary>
        /// Makes the empty marker and colour arrays; the marker list starts with its header.
        /// </summary>
        public static void StatsCreateArrays(TableFigures tf)
        {
            tf.IntMarkers = new int[tf.NumRows, tf.NumCols];
            List<string> letters = new List<string>();
            for (int c = 0; c < tf.TrdCols.NumNormal; c++)
                letters.Add(Letter(c));
            tf.StrAllMarkers = new List<string> { string.Join(" ", letters) };
            tf.MeanMarkers = new string[tf.NumCols];
            tf.SigColours = new SigMarkerFillColour[tf.NumRows, tf.NumCols];
            tf.MeanColours = new SigMarkerFillColour[tf.NumCols];
            for (int c = 0; c < tf.NumCols; c++)
            {
                tf.MeanColours[c] = SigMarkerFillColour.None;
                for (int r = 0; r < tf.NumRows; r++)
                    tf.SigColours[r, c] = SigMarkerFillColour.None;
            }
        }

        /// <summary>
        /// Marks each cell with the letters of the columns whose proportion it is significantly
        /// above, at the SLA level.
        /// </summary>
        public static void StatsPropTestMarkers(FormatInfo[] fi, TableFigures tf)
        {
            double level = HandleFormats.GetSigValueAsDouble(fi, FormatID.SLA, tf.Sos?.fsl);
            for (int r = 0; r < tf.TrdRows.NumNormal; r++)
            {
                for (int c = 0; c < tf.TrdCols.NumNormal; c++)
                {
                    string strMarker = "";
                    for (int d = 0; d < tf.TrdCols.NumNormal; d++)
                    {
                        if (d != c && IsSignificant(PropZ(tf, r, c, tf.Counts[r, d], Base(tf, d)), level))
                            strMarker += Letter(d);
                    }
                    if (strMarker.Length > 0)
                    {
                        tf.StrAllMarkers.Add(strMarker);
                        tf.IntMarkers[r, c] = tf.StrAllMarkers.Count - 1;
                    }
                }
            }
        }

        /// <summary>
        /// Marks each column mean with the letters of the columns whose mean it is significantly
        /// above, at the SLA level.
        /// </summary>
        public static void StatsMeanTestMarkers(FormatInfo[] fi, TableFigures tf)
        {
            if (tf.ColumnMeans == null)
                return;
            double level = HandleFormats.GetSigValueAsDouble(fi, FormatID.SLA, tf.Sos?.fsl);
            for (int c = 0; c < tf.TrdCols.NumNormal; c++)
            {
                string strMarker = "";
                for (int d = 0; d < tf.TrdCols.NumNormal; d++)
                {
                    if (d != c && IsSignificant(MeanZ(tf, c, d), level))
                        strMarker += Letter(d);
                }
                tf.MeanMarkers[c] = strMarker;
            }
        }

        /// <summary>
        /// Colours each cell by how significantly its proportion differs from the total column.
        /// </summary>
        public static void StatsTotalPropTests(FormatInfo[] fi, TableFigures tf)
        {
            int total = tf.TrdCols.WhichIsTotal;
            if (total < 0)
                return;
            for (int r = 0; r < tf.TrdRows.NumNormal; r++)
                for (int c = 0; c < tf.TrdCols.NumNormal; c++)
                    tf.SigColours[r, c] = Colour(fi, tf, PropZ(tf, r, c, tf.Counts[r, total], Base(tf, total)));
        }

        /// <summary>
        /// Colours each column mean by how significantly it differs from the total column's.
        /// </summary>
        public static void StatsTotalMeanTests(FormatInfo[] fi, TableFigures tf)
        {
            int total = tf.TrdCols.WhichIsTotal;
            if (tf.ColumnMeans == null || total < 0)
                return;
            for (int c = 0; c < tf.TrdCols.NumNormal; c++)
                tf.MeanColours[c] = Colour(fi, tf, MeanZ(tf, c, total));
        }

        private static string Letter(int c)
        {
            return ((char)('A' + c % 26)).ToString();
        }

        private static double Score(TableRimDetails trd, int i)
        {
            if (trd.Edf == null || trd.Edf.EdfriList == null || i >= trd.Edf.EdfriList.Count || trd.Edf.EdfriList[i].Response == null)
                return double.NaN;
            return trd.Edf.EdfriList[i].Response.Score;
        }

        private static void MeanSD(Func<int, double> score, Func<int, double> weight, int count, out double mean, out double sd, out double sum)
        {
            double sx = 0, sxx = 0;
            sum = 0;
            for (int i = 0; i < count; i++)
            {
                double x = score(i);
                if (double.IsNaN(x))
                    continue;
                double w = weight(i);
                sum += w;
                sx += w * x;
                sxx += w * x * x;
            }
            mean = sum > 0 ? sx / sum : 0;
            sd = sum > 1 ? Math.Sqrt(Math.Max(0, (sxx - sum * mean * mean) / (sum - 1))) : 0;
        }

        /// <summary>
        /// The base of a column in tests: its effective base when known, else its total.
        /// </summary>
        private static double Base(TableFigures tf, int c)
        {
            if (tf.EffectiveBases != null)
                return tf.EffectiveBases[c];
            return tf.TrdRows.WhichIsTotal >= 0 ? tf.Counts[tf.TrdRows.WhichIsTotal, c] : 0;
        }

        /// <summary>
        /// z of the proportion of cell (r, c) against nOther out of baseOther (pooled).
        /// </summary>
        private static double PropZ(TableFigures tf, int r, int c, double nOther, double baseOther)
        {
            double b1 = Base(tf, c);
            if (b1 <= 0 || baseOther <= 0)
                return 0;
            double p1 = tf.Counts[r, c] / b1, p2 = nOther / baseOther;
            double p = (p1 * b1 + p2 * baseOther) / (b1 + baseOther);
            double se = Math.Sqrt(p * (1 - p) * (1 / b1 + 1 / baseOther));
            return se > 0 ? (p1 - p2) / se : 0;
        }

        private static double MeanZ(TableFigures tf, int c, int d)
        {
            double n1 = tf.ColumnStatsBases[c], n2 = tf.ColumnStatsBases[d];
            if (n1 <= 1 || n2 <= 1)
                return 0;
            double se = Math.Sqrt(tf.ColumnSDs[c] * tf.ColumnSDs[c] / n1 + tf.ColumnSDs[d] * tf.ColumnSDs[d] / n2);
            return se > 0 ? (tf.ColumnMeans[c] - tf.ColumnMeans[d]) / se : 0;
        }

        /// <summary>
        /// Only a positive z counts: the cell is above the one it is tested against.
        /// </summary>
        private static bool IsSignificant(double z, double level)
        {
            return z > 0 && level <= 100 && TwoTailedP(z) < (100.0 - level) / 100.0;
        }

        /// <summary>
        /// Higher or lower shading A, B or C for the strictest of SLA, SLB and SLC passed.
        /// </summary>
        private static SigMarkerFillColour Colour(FormatInfo[] fi, TableFigures tf, double z)
        {
            double p = TwoTailedP(z);
            int passed = 0;
            FormatID[] levels = { FormatID.SLA, FormatID.SLB, FormatID.SLC };
            for (int i = 0; i < levels.Length; i++)
            {
                double level = HandleFormats.GetSigValueAsDouble(fi, levels[i], tf.Sos?.fsl);
                if (level <= 100 && p < (100.0 - level) / 100.0)
                    passed = i + 1;
            }
            if (passed == 0)
                return SigMarkerFillColour.None;
            if (z > 0)
                return passed == 1 ? SigMarkerFillColour.Highlight : passed == 2 ? SigMarkerFillColour.Plus : SigMarkerFillColour.DoublePlus;
            return passed == 1 ? SigMarkerFillColour.Background : passed == 2 ? SigMarkerFillColour.Minus : SigMarkerFillColour.DoubleMinus;
        }

        /// <summary>
        /// Two-tailed p of a standard normal z (Abramowitz and Stegun 7.1.26 for erf).
        /// </summary>
        private static double TwoTailedP(double z)
        {
            double x = Math.Abs(z) / Math.Sqrt(2);
            double t = 1 / (1 + 0.3275911 * x);
            double erf = 1 - (((((1.061405429 * t - 1.453152027) * t) + 1.421413741) * t - 0.284496736) * t + 0.254829592) * t * Math.Exp(-x * x);
            return 1 - erf;
        }
    }
}
