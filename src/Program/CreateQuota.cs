/*
 * Builds an initial quota table with one row per response of each question or variable entry that
 * is marked for quota and has responses. Each count is zero and Finished % is 100. Cells are
 * filled by index, so the indices in the row loop must follow the order in which columns are
 * added.
 */
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Data;

namespace VeldaTro.Britenix.Program
{
    public class CreateQuota
    {
        public static void CreateQuotaDataTable(ProjectDetailsPortable Pdp, out DataTable dtQuota)
        {
            // The out table is always created; with no matching entries it has columns and no
            // rows.
            dtQuota = new DataTable("Quota");
            dtQuota.Columns.Add(new DataColumn("Quota V2", typeof(System.String)));
            dtQuota.Columns.Add(new DataColumn("Entry", typeof(System.String)));
            dtQuota.Columns.Add(new DataColumn("Response", typeof(System.Int32)));
            dtQuota.Columns.Add(new DataColumn("Description", typeof(System.String)));
            dtQuota.Columns.Add(new DataColumn("Wanted", typeof(System.Int32)));
            dtQuota.Columns.Add(new DataColumn("Saved", typeof(System.Int32)));
            dtQuota.Columns.Add(new DataColumn("Rejected", typeof(System.Int32)));
            dtQuota.Columns.Add(new DataColumn("Finished", typeof(System.Int32)));
            dtQuota.Columns.Add(new DataColumn("Finished %", typeof(System.Int32)));
            dtQuota.Columns.Add(new DataColumn("Progress", typeof(System.Int32)));
            dtQuota.Columns.Add(new DataColumn("Progress %", typeof(System.Int32)));

            foreach (Entry ent in Pdp.Entries)
            {
                if (ent.IsQuestionOrVariable)
                {
                    // The cast throws if an entry reporting IsQuestionOrVariable is not a
                    // QueVarEntry.
                    QueVarEntry qve = (QueVarEntry)ent;
                    if (qve.UseForQuota && qve.HasOnePlusResponses)
                    {
                        foreach (Response resp in qve.ResponseList)
                        {
                            DataRow newRow = dtQuota.NewRow();

                            // An entry with three responses adds three TARGET rows sharing its
                            // name, one for each response number and text.
                            newRow[0] = "TARGET";
                            newRow[1] = qve.Name;
                            newRow[2] = resp.ResponseNumber;
                            newRow[3] = resp.Text;
                            newRow[4] = 0;
                            newRow[5] = 0;
                            newRow[6] = 0;
                            newRow[7] = 0;
                            newRow[8] = 100;
                            newRow[9] = 0;
                            newRow[10] = 0;
                            dtQuota.Rows.Add(newRow);
                        }
                    }
                }
            }
        }
    }
}
