using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The figures of one drilled table, rows by columns, and what is derived from them:
    /// percentages, effective bases, statistics and significance markers and colours.
    /// </summary>
    public class TableFigures
    {
        public TableRimDetails TrdRows { get; set; } = new TableRimDetails();
        public TableRimDetails TrdCols { get; set; } = new TableRimDetails();
        public SpreadOptionsSettings Sos { get; set; }
        public List<EntryDataFiguresFilter> EdffExtraFilters { get; set; }
        public bool IsWeighted { get; set; }
        public TableFiguresType TftToShow { get; set; }
        public double[,] RawCounts { get; set; }
        public double[,] WeightedCounts { get; set; }
        /// <summary>
        /// Sums of squared weights per cell, for effective bases.
        /// </summary>
        public double[,] WeightsSquared { get; set; }

        // derived
        public double[,] VerticalPercents { get; set; }
        public double[,] HorizontalPercents { get; set; }
        /// <summary>
        /// Per column, the base used in tests: the effective base when weighted.
        /// </summary>
        public double[] EffectiveBases { get; set; }
        public double[] ColumnMeans { get; set; }
        public double[] ColumnSDs { get; set; }
        public double[] ColumnStatsBases { get; set; }
        public double[] RowMeans { get; set; }
        public double[] RowSDs { get; set; }
        public double[] RowStatsBases { get; set; }
        /// <summary>
        /// Per cell, the index in StrAllMarkers of its marker; 0 is none.
        /// </summary>
        public int[,] IntMarkers { get; set; }
        /// <summary>
        /// The marker texts; entry 0 is the header (the column letters).
        /// </summary>
        public List<string> StrAllMarkers { get; set; }
        public string[] MeanMarkers { get; set; }
        public SigMarkerFillColour[,] SigColours { get; set; }
        public SigMarkerFillColour[] MeanColours { get; set; }

        public int NumRows { get { return RawCounts == null ? 0 : RawCounts.GetLength(0); } }
        public int NumCols { get { return RawCounts == null ? 0 : RawCounts.GetLength(1); } }

        /// <summary>
        /// The counts shown: weighted or raw.
        /// </summary>
        public double[,] Counts
        {
            get { return TftToShow == TableFiguresType.Weighted && WeightedCounts != null ? WeightedCounts : RawCounts; }
        }

        public void ClearDerivedData()
        {
            VerticalPercents = null;
            HorizontalPercents = null;
            EffectiveBases = null;
            ColumnMeans = ColumnSDs = ColumnStatsBases = null;
            RowMeans = RowSDs = RowStatsBases = null;
            IntMarkers = null;
            StrAllMarkers = null;
            MeanMarkers = null;
            SigColours = null;
            MeanColours = null;
        }

        /// <summary>
        /// Effective bases of the columns, (sum w)² / sum w²; with an absolute base, or without
        /// squared weights, the raw base.
        /// </summary>
        public void CalculateESS(bool isAbsoluteBase)
        {
            int total = TrdRows.WhichIsTotal;
            EffectiveBases = new double[NumCols];
            for (int c = 0; c < NumCols && total >= 0; c++)
            {
                double w2 = WeightsSquared == null ? 0 : WeightsSquared[total, c];
                EffectiveBases[c] = isAbsoluteBase || w2 <= 0 ? RawCounts[total, c] : WeightedCounts[total, c] * WeightedCounts[total, c] / w2;
            }
        }

        /// <summary>
        /// Column percentages: each cell over its column's total.
        /// </summary>
        public void CalculateVertical()
        {
            double[,] n = Counts;
            VerticalPercents = new double[NumRows, NumCols];
            int total = TrdRows.WhichIsTotal;
            for (int r = 0; r < NumRows; r++)
                for (int c = 0; c < NumCols; c++)
                    VerticalPercents[r, c] = total >= 0 && n[total, c] != 0 ? 100.0 * n[r, c] / n[total, c] : 0;
        }

        /// <summary>
        /// Row percentages: each cell over its row's total.
        /// </summary>
        public void CalculateHorizontal()
        {
            double[,] n = Counts;
            HorizontalPercents = new double[NumRows, NumCols];
            int total = TrdCols.WhichIsTotal;
            for (int r = 0; r < NumRows; r++)
                for (int c = 0; c < NumCols; c++)
                    HorizontalPercents[r, c] = total >= 0 && n[r, total] != 0 ? 100.0 * n[r, c] / n[r, total] : 0;
        }
    }
}
