/*
 * Finds and loads spreadsheet option settings stored as XML. GetDefaultSpreadOptions looks for the
 * same default-options file name first in strFolder, when one is given, then in
 * psMain.SettingsFolder, and falls back to a new SpreadOptionsSettings when neither file exists.
 * LoadSpreadOptions deserializes a file and fills in a default font and a header size from the
 * label settings where they are missing.
 */
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Program
{
    public class HandleSpreadOptions
    {
        public static SpreadOptionsSettings GetDefaultSpreadOptions(ProjectSettings psMain, string strFolder, PurposeCLRun pos)
        {
            string strFullName;

            // A file in strFolder wins over the settings folder; a null folder goes straight to
            // the settings folder.
            if (strFolder != null)
            {
                strFullName = Path.Combine(strFolder, AllTexts.CON_Default_Default + " " + AllTexts.CON_Spreadsheet_Options);
                // ChangeExtension appends .xml, or replaces any text after a final dot in the
                // built name.
                strFullName = Path.ChangeExtension(strFullName, ".xml");
                if (File.Exists(strFullName))
                {
                    return LoadSpreadOptions(strFullName);
                }
            }


            strFullName = Path.Combine(psMain.SettingsFolder, AllTexts.CON_Default_Default + " " + AllTexts.CON_Spreadsheet_Options);
            strFullName = Path.ChangeExtension(strFullName, ".xml");
            if (File.Exists(strFullName))
            {
                return LoadSpreadOptions(strFullName);
            }
            else
            {
                SpreadOptionsSettings sos = new SpreadOptionsSettings();
                // DeleteCSV is turned off only on new defaults for the two spreadsheet-creation
                // purposes; a loaded file keeps its stored value.
                if (pos == PurposeCLRun.CreateSpreadsheetFile || pos == PurposeCLRun.CreateSpreadsheetFileAuto)
                {
                    sos.DeleteCSV = false;
                }
                return sos;
            }
        }
        public static SpreadOptionsSettings LoadSpreadOptions(string strFullName)
        {
            // Starting from defaults means a failed read still returns a usable object after the
            // error message.
            SpreadOptionsSettings sos = new SpreadOptionsSettings();

            if (File.Exists(strFullName))
            {
                FileStream fs = null;
                XmlTextReader reader = null;
                try
                {
                    fs = new FileStream(strFullName, FileMode.Open, FileAccess.Read);
                    reader = new XmlTextReader(fs);
                    XmlSerializer xser = new XmlSerializer(sos.GetType());
                    sos = (SpreadOptionsSettings)xser.Deserialize(reader);
                    if (string.IsNullOrWhiteSpace(sos.StrFontToUse))
                    {
                        sos.StrFontToUse = ClassSheetName.GetExcelDefaultFont();
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // The reader is closed in place of fs when it exists; fs is closed directly
                    // only when creating the reader failed.
                    if (reader != null)
                    {
                        reader.Close();
                        fs = null;
                    }
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
            }
            // A zero SizeLabelHeader after loading, or after a failed read, is filled from the
            // label settings through CopyLabelToHeader.
            if (sos.SizeLabelHeader == 0)
            {
                sos.CopyLabelToHeader();
            }
            return sos;
        }
    }
}
