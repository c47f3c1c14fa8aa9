/*
 * Builds a table of the distinct code combinations found in one multi-response column of a
 * DataRecordBlock, with how many records hold each one. Calculate adds four fixed columns and one
 * column per eligible response, then counts the raw cell values. It rewrites each value as
 * zero-padded codes and sorts the results. It then emits one row per combination, with each code
 * placed under its response's column.
 */
using System;
using System.Data;
using System.Text;

using VeldaTro.Britenix.Portable.Library;
namespace VeldaTro.Britenix.Program
{
    public class CodeCombinations
    {
        /// <summary>
        /// Dt must not already hold the fixed column names, because Add throws on a duplicate.
        /// Column is looked up in ColumnsInData to find the data column to analyse.
        /// </summary>
        public static void Calculate(DataRecordBlock Drb, QueVarEntry Qve, int Column, DataTable Dt) 
        {
            DataColumn dc;
            int AnalysisColumn = Drb.ColumnsInData[Column];
            dc = new DataColumn("Sequence", typeof(System.Int64));
            Dt.Columns.Add(dc);
            dc = new DataColumn("Count", typeof(System.Int64));
            Dt.Columns.Add(dc);
            dc = new DataColumn("Records", typeof(System.Int64));
            Dt.Columns.Add(dc);
            dc = new DataColumn("Combinations", typeof(System.String));
            Dt.Columns.Add(dc);
            
            // iPos[i] is the Dt column for ResponseList[i], and 0 means there is none. That cannot
            // clash with a real column, because column 0 is Sequence.
            int[] iPos = new int[Qve.ResponseList.Count];
            for (int i = 0; i < Qve.ResponseList.Count; i++)
            {
                Response RC = Qve.ResponseList[i];
                string strTitle = RC.Text;
                if (string.IsNullOrWhiteSpace(strTitle))
                    continue;
                // Responses with blank text, or flagged SingleOnly or RejectSupplemental, get no
                // column.
                if (RC.SingleOnly || RC.RejectSupplemental)
                    continue;
                {
                    if (strTitle.Length > 50)
                        strTitle = strTitle.Substring(0, 50);
                    // Titles are cut to 50 characters, and a clash takes the first free suffix
                    // from (2) to (999), so a second "Other" becomes "Other(2)". If every suffix
                    // is taken, the response gets no column.
                    if (Dt.Columns.Contains(strTitle))
                    {
                        bool blFound = false;
                        for (int ii = 2; ii < 1000; ii++)
                        {
                            string strXtitle = strTitle + "(" + ii.ToString() + ")";
                            if (!Dt.Columns.Contains(strXtitle))
                            { strTitle = strXtitle; blFound = true; break; }
                        }
                        if (!blFound)
                            continue;
                    }
                    dc = new DataColumn(strTitle, typeof(System.Int32));
                    iPos[i] = Dt.Columns.Count;
                    Dt.Columns.Add(dc);
                }
            }
            HashtableStringCount htCounts = new HashtableStringCount();
            foreach (DataRow drThis in Drb.DataTable.Rows)
            {
                string strKey = GetCell.GetStringFromDR(drThis[AnalysisColumn]);
                // Blank cells are grouped under a single space, so together they form one
                // combination.
                if (string.IsNullOrWhiteSpace(strKey))
                    strKey = " ";
                ListStringCount cValue = new ListStringCount(strKey, 1);
                htCounts.IncludeOrAdd(cValue);
            }
            ListStringCountCollection SortCounts = new ListStringCountCollection(htCounts, true);
            foreach (ListStringCount LSC in SortCounts)
            {
                StringBuilder strSorted = new StringBuilder();
                // Each code is padded to five digits, so codes 3 and 12 become "00003 00012". A
                // string comparison of identifiers then follows numeric code order.
                foreach (int iThis in DataConvert.GetMultiIntFromDataQuick(LSC.Identifier))
                {
                    if (strSorted.Length > 0)
                        strSorted.Append(" ");
                    strSorted.Append(iThis.ToString("00000"));
                }
                LSC.Identifier = strSorted.ToString();
            }
            SortCounts.Sort();
            int iSeq = 0;
            foreach (ListStringCount LSC in SortCounts)
            {
                // Count holds how many codes make up the combination, and Records how many rows
                // share it. Codes index iPos from 1, so every code must lie between 1 and
                // ResponseList.Count.
                int[] multiIdentifier = DataConvert.GetMultiIntFromDataQuick(LSC.Identifier);
                DataRow drNew = Dt.NewRow();
                drNew[0] = ++iSeq;
                drNew[1] = multiIdentifier.Length;
                drNew[2] = LSC.Count;
                drNew[3] = DataConvert.PutMultiToData(multiIdentifier);
                foreach (int iItem in multiIdentifier)
                    if (iPos[iItem - 1] > 0)
                        drNew[iPos[iItem - 1]] = iItem;
                Dt.Rows.Add(drNew);
            }
        }
    }
}
