using System.Collections.Generic;
using System.Data;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// The counting behind WpfDataDrill: list entries as figures, tables of one entry by another
    /// over a set of records, and the records passing filters.
    /// </summary>
    public static class DrillDownFigures
    {
        public const string StrTotal = "Total";
        public const string StrAllRecords = "All records";

        /// <summary>
        /// The figures of a list entry: one response info per response, its text at TextForResponse.
        /// </summary>
        public static EntryDataFigures MakeEdf(QueVarEntry qve, int col, int sequence)
        {
            EntryDataFigures edf = new EntryDataFigures(qve, col, sequence)
            {
                Dilt = DataInfoListType.EdfriData,
                EdfriList = new List<EntryDataFiguresResponseInfo>(),
                ResponsesToShow = new Dictionary<int, int>(),
                StrAllTexts = new List<string> { "" },
                ListIsReady = true
            };
            foreach (Response r in qve.ResponseList)
            {
                if (edf.ResponsesToShow.ContainsKey(r.ResponseNumber))
                    continue;
                edf.ResponsesToShow[r.ResponseNumber] = edf.EdfriList.Count;
                edf.StrAllTexts.Add(r.Text ?? "");
                edf.EdfriList.Add(new EntryDataFiguresResponseInfo { Response = r, TextForResponse = edf.StrAllTexts.Count - 1 });
                if (r.ColIdentifier != ' ')
                    edf.HasIdentifiers = true;
            }
            return edf;
        }

        /// <summary>
        /// The response positions answered in the record (each once).
        /// </summary>
        public static List<int> AnswerIndices(EntryDataFigures edf, DataRow dr)
        {
            List<int> list = new List<int>();
            object o = dr[edf.ColumnInData];
            if (o == null || o == System.DBNull.Value || o.ToString().Trim().Length == 0)
                return list;
            foreach (int code in DataConvert.GetMultiIntFromDataQuick(o.ToString()))
                if (edf.ResponsesToShow.TryGetValue(code, out int index) && !list.Contains(index))
                    list.Add(index);
            return list;
        }

        /// <summary>
        /// The records that meet every filter given.
        /// </summary>
        public static List<DataRow> RecordsPassing(DataRecordBlock drb, IEnumerable<FilterEntry> filters)
        {
            List<FilterEntry> feList = new List<FilterEntry>(filters);
            foreach (FilterEntry fe in feList)
                if (fe.dtc != null && fe.dtc.Count == 0 && !string.IsNullOrEmpty(fe.dtc.Syntax))
                    CheckFilterClass.CheckBuildFilter(new EntryLog(), drb.PdpForData, fe.dtc);
            List<DataRow> list = new List<DataRow>();
            foreach (DataRow dr in drb.DataTable.Rows)
            {
                if (dr.RowState == DataRowState.Deleted)
                    continue;
                bool passes = true;
                foreach (FilterEntry fe in feList)
                {
                    bool found = false;
                    DataLogItemTypes dlit = DataLogItemTypes.None;
                    passes &= drb.IsDefinitionTrue(new DataRecordQuestionCheck(dr, null), fe.Name, fe.dtc, ref found, ref dlit);
                }
                if (passes)
                    list.Add(dr);
            }
            return list;
        }

        /// <summary>
        /// Counts of the row entry's responses by the column entry's over the records; the last row
        /// and column are the totals (every record counts in the total).
        /// </summary>
        public static TableFigures MakeTableFigures(EntryDataFigures edfRow, EntryDataFigures edfCol, List<DataRow> records, SpreadOptionsSettings sos)
        {
            int nRows = edfRow.EdfriList.Count;
            int nCols = edfCol.EdfriList.Count;
            TableFigures tf = new TableFigures { Sos = sos, RawCounts = new double[nRows + 1, nCols + 1] };
            SetRims(tf.TrdRows, edfRow);
            SetRims(tf.TrdCols, edfCol);
            foreach (DataRow dr in records)
            {
                List<int> rows = AnswerIndices(edfRow, dr);
                rows.Add(nRows);
                List<int> cols = AnswerIndices(edfCol, dr);
                cols.Add(nCols);
                foreach (int r in rows)
                    foreach (int c in cols)
                        tf.RawCounts[r, c]++;
            }
            return tf;
        }

        /// <summary>
        /// The total (base) rim first, then the responses; the total is the last index.
        /// </summary>
        private static void SetRims(TableRimDetails trd, EntryDataFigures edf)
        {
            trd.Edf = edf;
            trd.NumNormal = edf.EdfriList.Count;
            trd.NumNormalToShow = trd.NumNormal;
            trd.WhichIsTotal = trd.NumNormal;
            trd.TrWhichToShow = new List<TableRim>
            {
                new TableRim { Trt = TableRimType.Regular, IsTotal = true, StrLabel = StrTotal },
                new TableRim { Trt = TableRimType.NormalRim }
            };
        }

        /// <summary>
        /// Each row entry (a heading line, then its total and responses) counted over all records
        /// and over each filter's records alone, a column each.
        /// </summary>
        public static DataTable MakeDistinction(DataRecordBlock drb, List<EntryDataFigures> rowsUse, List<FilterEntry> filters)
        {
            List<List<DataRow>> recordSets = new List<List<DataRow>> { RecordsPassing(drb, new FilterEntry[0]) };
            foreach (FilterEntry fe in filters)
                recordSets.Add(RecordsPassing(drb, new[] { fe }));

            DataTable dt = new DataTable(AllTexts.CON_Name_Drill);
            dt.Columns.Add(AllTexts.INF_Table_Rows.TrimEnd(':'), typeof(string));
            dt.Columns.Add(StrAllRecords, typeof(double));
            foreach (FilterEntry fe in filters)
                dt.Columns.Add(fe.Name, typeof(double));

            foreach (EntryDataFigures edfRow in rowsUse)
            {
                int nRows = edfRow.EdfriList.Count;
                double[,] counts = new double[nRows + 1, recordSets.Count];
                for (int f = 0; f < recordSets.Count; f++)
                    foreach (DataRow dr in recordSets[f])
                    {
                        counts[nRows, f]++;
                        foreach (int r in AnswerIndices(edfRow, dr))
                            counts[r, f]++;
                    }
                dt.Rows.Add(edfRow.Entry.NameAndText);
                AddCountRow(dt, StrTotal, counts, nRows);
                for (int r = 0; r < nRows; r++)
                    AddCountRow(dt, edfRow.StrAllTexts[edfRow.EdfriList[r].TextForResponse], counts, r);
            }
            return dt;
        }

        private static void AddCountRow(DataTable dt, string label, double[,] counts, int r)
        {
            DataRow row = dt.NewRow();
            row[0] = label;
            for (int f = 0; f < counts.GetLength(1); f++)
                row[f + 1] = counts[r, f];
            dt.Rows.Add(row);
        }
    }
}
