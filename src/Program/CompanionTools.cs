/*
 * Static helpers shared by the program's Windows Forms screens. They switch whole control
 * collections on or off, check numbers and codes typed into text boxes, copy objects to and from
 * the clipboard as XML, and turn entry and response settings into comma-separated summary text. A
 * second group guards the project file: the first change to an unlocked project opens it with a
 * write lock, and CloseTheQDF releases it and clears both lock flags. Projects are saved and
 * loaded as gzip-compressed XML. Input and analysis file headers hold AES-encrypted options plus
 * compressed copies of the project, and of the data set for analysis headers. Many methods report
 * failure through a message box and a false, null or exception return rather than by throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Library;
using System.Drawing;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Holds no fields and every member is static, so it keeps no state between calls; the forms,
    /// projects, streams and counters it changes all belong to the callers that pass them in.
    /// </summary>
    public class CompanionTools
    {
        /// <summary>
        /// Disables only the controls held directly in the collection; it does not recurse into
        /// containers, though WinForms shows children of a disabled parent as disabled too. Failure
        /// is returned, not thrown: null means every control was handled, and an exception means
        /// the loop stopped part way, leaving the later controls unchanged.
        /// </summary>
        public static Exception DisableControls(Control.ControlCollection cc)
        {
            try
            {
                Control thisControl;
                foreach (Object cci in cc)
                {
                    // Each item is cast to Control; if a cast fails, the exception is caught below
                    // and returned, and the remaining controls keep their state.
                    thisControl = (Control)cci;
                    thisControl.Enabled = false;
                }
                // Reaching this line means every control in the collection was disabled.
                return null;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        /// <summary>
        /// Counterpart of DisableControls with the same rules: only direct members of the
        /// collection are enabled, and the caught exception is returned instead of thrown, so
        /// callers must test the return value for null.
        /// </summary>
        public static Exception EnableControls(Control.ControlCollection cc)
        {
            try
            {
                Control thisControl;
                foreach (Object cci in cc)
                {
                    // Same cast as in DisableControls; a non-Control item ends the loop here and
                    // the exception is handed back.
                    thisControl = (Control)cci;
                    thisControl.Enabled = true;
                }
                return null;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        /// <summary>
        /// Resets and disables each direct member of the collection according to its exact runtime
        /// type name. A class derived from one of the listed types has a different Name, so it
        /// skips the specific branches and falls through to the final branch, which only disables
        /// it. As in the other helpers, errors are returned rather than thrown.
        /// </summary>
        public static Exception ClearControls(Control.ControlCollection cc)
        {
            try
            {
                CheckBox    checkBox;
                ComboBox    comboBox;
                ListBox     listBox;
                ListView    listView;
                RadioButton radioButton;
                TextBox     textBox;
                ToolBar     toolBar;
                foreach (Control thisControl in cc)
                {
                    // The comparison uses GetType().Name, not an is-check, so only instances of
                    // exactly CheckBox match here; derived check boxes are handled by the last
                    // branch.
                    if (thisControl.GetType().Name == "CheckBox")
                    {
                        checkBox = (CheckBox)thisControl;
                        checkBox.Checked = false;
                        checkBox.Enabled = false;
                    }
                    else if (thisControl.GetType().Name == "ComboBox")
                    {
                        comboBox = (ComboBox)thisControl;
                        // An index of -1 clears the combo box selection without removing its
                        // items.
                        comboBox.SelectedIndex = -1;
                        comboBox.Enabled = false;
                    }
                    else if (thisControl.GetType().Name == "ListBox")
                    {
                        listBox = (ListBox)thisControl;
                        // List boxes lose all items and are then hidden rather than disabled, so
                        // they disappear from the screen until a caller shows them again.
                        listBox.Items.Clear();
                        listBox.Hide();
                    }
                    else if (thisControl.GetType().Name == "ListView")
                    {
                        listView = (ListView)thisControl;
                        // List views are treated like list boxes: items are cleared and the
                        // control is hidden.
                        listView.Items.Clear();
                        listView.Hide();
                    }
                    else if (thisControl.GetType().Name == "RadioButton")
                    {
                        radioButton = (RadioButton)thisControl;
                        radioButton.Checked = false;
                        radioButton.Enabled = false;
                    }
                    else if (thisControl.GetType().Name == "TextBox")
                    {
                        textBox = (TextBox)thisControl;
                        // Text boxes are emptied as well as disabled, so a later ValueFromTextBox
                        // call on them sees blank input.
                        textBox.Text = "";
                        textBox.Enabled = false;
                    }
                    else if (thisControl.GetType().Name == "ToolBar")
                    {
                        toolBar = (ToolBar)thisControl;
                        // Tool bars are hidden only; their buttons and enabled state are left as
                        // they were.
                        toolBar.Hide();
                    }
                    else if (thisControl.GetType().Name != "Splitter")
                    {
                        thisControl.Enabled = false;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        /// <summary>
        /// Validation-only form: the parsed number is thrown away and no message is shown, so the
        /// faulty back colour set on the text box is the only sign of failure.
        /// </summary>
        public static bool ValueFromTextBox(ProjectSettings ps, TextBox tbIn, bool allowBlank, int MinValue, int MaxValue)
        {
            // Forwards to the int overload with the given bounds; notUsed receives the value and
            // is ignored.
            return ValueFromTextBox(ps, tbIn, allowBlank, MinValue, MaxValue, out int notUsed, false);
        }
        /// <summary>
        /// Int overload with no range limit: it passes int.MinValue and int.MaxValue, so only blank
        /// or unparseable text can fail.
        /// </summary>
        public static bool ValueFromTextBox(ProjectSettings ps, TextBox tbIn, bool allowBlank, out int ValueFound, bool ShowError)
        {
            return ValueFromTextBox(ps, tbIn, allowBlank, int.MinValue, int.MaxValue, out ValueFound, ShowError);
        }
        /// <summary>
        /// Main int parser. Blank text passes only when allowBlank is true, and then returns true
        /// with ValueFound 0. Otherwise the text must parse as int and lie within
        /// MinValue..MaxValue inclusive. Any failure colours the box with the project's faulty
        /// colour, optionally shows a message, and returns false; success restores the default back
        /// colour.
        /// </summary>
        public static bool ValueFromTextBox(ProjectSettings ps, TextBox tbIn, bool allowBlank, int MinValue, int MaxValue, out int ValueFound, bool ShowError)
        {
            // Assigned up front so every path, including the blank-allowed path, leaves ValueFound
            // at 0 unless a valid number is found.
            ValueFound = 0;
            try
            {
                // Whitespace-only text counts as blank, so "   " is treated exactly like an empty
                // box.
                if (tbIn.Text == null || tbIn.Text.Trim().Length == 0) 
                {
                    if (!allowBlank)
                    {
                        tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                        if (ShowError)
                        {
                            // Blank input that is not allowed uses the faulty-integer message, not
                            // the range message used below.
                            MessageBox.Show(AllTexts.ERR_Integer_Faulty, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        return false;
                    }
                }
                else if (int.TryParse(tbIn.Text, out int ValueTemp) && ValueTemp >= MinValue && ValueTemp <= MaxValue) 
                {
                    // Reached only when the parse succeeds and the value is inside the inclusive
                    // bounds; with MinValue 1 and MaxValue 10, "10" gives 10, while "11" and "abc"
                    // both drop to the else branch.
                    ValueFound = ValueTemp; 
                }
                else
                {
                    // Unparseable text and an out-of-range number share this branch, so both show
                    // the same range message when ShowError is true.
                    tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                    if (ShowError)
                    {
                        MessageBox.Show(AllTexts.ERR_Integer_Range, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand); 
                    }
                    return false;
                }
                // Restoring the back colour on success clears a faulty colour left by an earlier
                // failed check once the user corrects the entry.
                tbIn.ResetBackColor();
                return true;
            }
            catch
            {
                // The catch runs, for example, when tbIn itself is null and reading Text throws;
                // the null check keeps the handler from throwing a second time.
                if (tbIn != null)
                {
                    tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                }
                if (ShowError)
                {
                    MessageBox.Show(AllTexts.ERR_Integer_Faulty, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
            }
        }
        /// <summary>
        /// Long overload with no range limit, forwarding long.MinValue and long.MaxValue to the
        /// ranged long version.
        /// </summary>
        public static bool ValueFromTextBox(ProjectSettings ps, TextBox tbIn, bool allowBlank, out long ValueFound, bool ShowError)
        {
            return ValueFromTextBox(ps, tbIn, allowBlank, long.MinValue, long.MaxValue, out ValueFound, ShowError);
        }
        /// <summary>
        /// Same rules as the int version with 64-bit bounds: blank with allowBlank gives true and
        /// 0, an in-range parse gives the value, anything else colours the box and returns false.
        /// </summary>
        public static bool ValueFromTextBox(ProjectSettings ps, TextBox tbIn, bool allowBlank, long MinValue, long MaxValue, out long ValueFound, bool ShowError)
        {
            ValueFound = 0;
            try
            {
                // Whitespace-only input counts as blank here too.
                if (tbIn.Text.Trim().Length == 0)
                {
                    if (!allowBlank)
                    {
                        tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                        if (ShowError)
                        {
                            MessageBox.Show(AllTexts.ERR_Integer_Faulty, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        return false;
                    }
                }
                else if (long.TryParse(tbIn.Text, out long ValueTemp) && ValueTemp >= MinValue && ValueTemp <= MaxValue)
                {
                    // Only values within the inclusive MinValue..MaxValue range are accepted; e.g.
                    // bounds 0..99 accept "99" and reject "100".
                    ValueFound = ValueTemp;
                }
                else
                {
                    // Both a failed parse and an out-of-range value land here and use the range
                    // message.
                    tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                    if (ShowError)
                    {
                        MessageBox.Show(AllTexts.ERR_Integer_Range, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand); 
                    }
                    return false;
                }
                // The default back colour is restored only on success or on allowed blank input.
                tbIn.ResetBackColor();
                return true;
            }
            catch
            {
                // Guards against a null text box, which would otherwise throw again inside the
                // catch.
                if (tbIn != null)
                {
                    tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps); 
                }
                if (ShowError)
                {
                    MessageBox.Show(AllTexts.ERR_Integer_Faulty, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand); 
                }
                return false;
            }
        }
        /// <summary>
        /// Double overload with no range check. Text is parsed with NumberStyles.Float and the
        /// current culture, so the decimal separator follows the user's locale; under a culture
        /// that uses a comma, "1,5" parses as 1.5, while thousands separators are rejected because
        /// Float does not allow them.
        /// </summary>
        public static bool ValueFromTextBox(ProjectSettings ps, TextBox tbIn, bool allowBlank, out double ValueFound, bool ShowError)
        {
            try
            {
                if (tbIn.Text.Trim().Length == 0)
                {
                    // The out parameter must be assigned on every path, so each branch sets
                    // ValueFound itself; allowed blank input returns true with 0.
                    ValueFound = 0;
                    if (!allowBlank)
                    {
                        tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                        if (ShowError)
                        {
                            // Blank input that is not allowed reports the faulty-double message.
                            MessageBox.Show(AllTexts.ERR_Double_Faulty, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand); 
                        }
                        return false;
                    }
                }
                else if (!(double.TryParse(tbIn.Text, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.CurrentInfo, out ValueFound)))
                {
                    // TryParse already leaves ValueFound at 0 on failure; the explicit assignment
                    // keeps the rule visible.
                    ValueFound = 0;
                    if (tbIn != null)
                    {
                        tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                    }
                    if (ShowError)
                    {
                        MessageBox.Show(AllTexts.ERR_Double_Faulty, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand); 
                    }
                    return false;
                 }
                // Success and allowed-blank both restore the default colour and return true.
                tbIn.ResetBackColor();
                return true;
            }
            catch
            {
                // Any unexpected exception also leaves ValueFound at 0 and the box coloured as
                // faulty.
                ValueFound = 0;
                if (tbIn != null)
                {
                    tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                }
                if (ShowError)
                {
                    MessageBox.Show(AllTexts.ERR_Double_Faulty, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
            }
        }
        /// <summary>
        /// Ranged double parser. It checks in two stages, parse first and range second, with a
        /// separate message for each: with bounds 0..10, "abc" shows the faulty-double text and
        /// "12.5" the range text. Bounds are inclusive, so exactly 10 is accepted.
        /// </summary>
        public static bool ValueFromTextBox(ProjectSettings ps, TextBox tbIn, bool allowBlank, double MinValue, double MaxValue, out double ValueFound, bool ShowError)
        {
            // Starting at 0 means blank-allowed input returns true with ValueFound 0.
            ValueFound = 0;
            try
            {
                // Whitespace-only counts as blank.
                if (tbIn.Text.Trim().Length == 0)
                {
                    if (!allowBlank)
                    {
                        tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                        if (ShowError)
                        {
                            MessageBox.Show(AllTexts.ERR_Double_Faulty, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        return false;
                    }
                }
                else if (!double.TryParse(tbIn.Text, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.CurrentInfo, out ValueFound))
                {
                        // The parse failed, so the value is zeroed, the box coloured and the
                        // faulty-double message used.
                        ValueFound = 0;
                        if (tbIn != null)
                        {
                            tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                        }
                        if (ShowError)
                        {
                            MessageBox.Show(AllTexts.ERR_Double_Faulty, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        return false;
                }
                else if (ValueFound < MinValue || ValueFound > MaxValue)
                    {
                        // The parse succeeded but the value lies outside MinValue..MaxValue; it is
                        // zeroed so callers never receive an out-of-range number alongside false.
                        ValueFound = 0;
                        if (tbIn != null)
                        {
                            tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                        }
                        if (ShowError)
                        {
                            MessageBox.Show(AllTexts.ERR_Double_Range, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                        return false;
                    }
                // Reached on allowed blank input or an in-range value.
                tbIn.ResetBackColor();
                return true;
            }
            catch
            {
                // Unexpected errors colour the box if it exists; ValueFound keeps whatever it held
                // when the exception occurred.
                if (tbIn != null)
                {
                    tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                }
                if (ShowError)
                {
                    MessageBox.Show(AllTexts.ERR_Integer_Faulty, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
            }
        }

        /// <summary>
        /// Accepts a single character that must appear in DataCodeOrder. On success ValueFound is
        /// that character and the back colour is set to the system window colour; on any failure
        /// ValueFound is a space, the box is coloured as faulty and false is returned.
        /// </summary>
        public static bool CodeFromTextBox(ProjectSettings ps, string DataCodeOrder, TextBox tbIn, out char ValueFound, bool ShowError)
        {
            bool error = false;
            try
            {
                // The trimmed text must be exactly one character long; empty text or two or more
                // characters fail, as does a character missing from DataCodeOrder. A null
                // DataCodeOrder throws and is handled by the catch.
                if (tbIn.Text.Trim().Length != 1 || DataCodeOrder.IndexOf(tbIn.Text[0]) < 0)
                {
                    error = true;
                }
                if (error)
                {
                    // A space marks "no code" on every failure path.
                    ValueFound = ' ';
                    tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                    if (ShowError)
                    {
                        MessageBox.Show(AllTexts.ERR_Integer_Faulty, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    return false;
                }
                // The accepted code is the first character of the text.
                ValueFound = tbIn.Text[0];
                tbIn.BackColor = SystemColors.Window;
                return true;
            }
            catch
            {
                // Exceptions, such as a null text box or code list, follow the same failure
                // contract as a rejected code.
                ValueFound = ' ';
                if (tbIn != null)
                {
                    tbIn.BackColor = HandleProjectSettings.GetColorFaulty(ps);
                }
                if (ShowError)
                {
                    MessageBox.Show(AllTexts.ERR_Integer_Faulty, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
            }
        }

        /// <summary>
        /// Serializes objectOut to indented UTF-16 XML and places it on the clipboard twice: as
        /// plain Unicode text for other applications, and under a private format named after the
        /// object's full type name. ClipboardObjectPresent and ClipboardObjectGet look for that
        /// same format name. Returns false after showing the error if serialization or clipboard
        /// access fails.
        /// </summary>
        public static bool ClipboardObjectOut(object objectOut, Type[] ExtraTypes)       
        {
            MemoryStream msClipboardOut = null;
            XmlTextWriter xtrClipboardOut;
            string strType;
            try
            {
                Type tpObjectTypes = objectOut.GetType();
                // The runtime type's full name, not a declared base type, becomes the clipboard
                // format, so a reader must ask for the exact type that was written.
                strType = tpObjectTypes.ToString();
                msClipboardOut = new MemoryStream();
                // UTF-16 is used here and by the StreamReader below, so the bytes read back match
                // what the writer produced.
                xtrClipboardOut = new XmlTextWriter(msClipboardOut,System.Text.Encoding.Unicode);
                xtrClipboardOut.Formatting = Formatting.Indented;
                // ExtraTypes lets XmlSerializer handle derived types held in base-typed members;
                // the same array should be passed to ClipboardObjectGet.
                XmlSerializer xsClipboardOut = new XmlSerializer(tpObjectTypes, ExtraTypes);
                xsClipboardOut.Serialize(xtrClipboardOut, objectOut);
                // Flushing before rewinding matters: without it, buffered XML would still sit in
                // the writer and the string read back would be cut short.
                xtrClipboardOut.Flush();
                msClipboardOut.Position = 0;
                StreamReader srClipboardOut = new StreamReader(msClipboardOut, System.Text.Encoding.Unicode);
                string strClipboardOut = srClipboardOut.ReadToEnd();
                // The stream is closed and nulled here so the finally block does not close it a
                // second time on the success path.
                msClipboardOut.Close();
                msClipboardOut = null;
                DataObject doClipboardOut = new DataObject();
                // The plain-text copy lets the XML be pasted into any text editor.
                doClipboardOut.SetData(DataFormats.UnicodeText, strClipboardOut);
                string strFormat = strType;
                doClipboardOut.SetData(strFormat, strClipboardOut);
                // Passing true keeps the data on the clipboard after the application exits.
                Clipboard.SetDataObject(doClipboardOut, true);
                return true;
            }
            catch (Exception exUpdate)
            {
                MessageBox.Show(exUpdate.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            finally
            {
                // Closes the memory stream only when an exception left it open.
                if (msClipboardOut != null)
                {
                    msClipboardOut.Close();
                }
            }
        }
        /// <summary>
        /// True only when the clipboard holds a format named exactly typeOfObject.ToString(). Data
        /// written for a derived type is stored under the derived type's name, so a query for its
        /// base type returns false.
        /// </summary>
        public static bool ClipboardObjectPresent(Type typeOfObject)
        {
            string strType = typeOfObject.ToString();
            // This method has no exception handling, so clipboard errors reach the caller, unlike
            // ClipboardObjectGet, which turns them into null.
            DataObject doClipboard = (DataObject)Clipboard.GetDataObject();
             if (doClipboard.GetDataPresent(strType))
             {
                 return true;
             }
            return false;
        }
        /// <summary>
        /// Reverses ClipboardObjectOut: it reads the string stored under the type-named format,
        /// writes it back into memory as UTF-16 and deserializes it. Returns null when the format
        /// is absent or when any step fails, so callers cannot tell those two cases apart.
        /// </summary>
        public static object ClipboardObjectGet(Type typeOfObject, Type[] ExtraTypes)    
        {
            MemoryStream msClipboardIn = null;
            try
            {
                XmlTextReader xtrClipboardIn;
                string strType = typeOfObject.ToString();
                DataObject doClipboard = (DataObject)Clipboard.GetDataObject();
                if (doClipboard.GetDataPresent(strType))
                {
                    // The format holds the XML as a string, exactly as ClipboardObjectOut stored
                    // it.
                    string strClipboardIn = (string)doClipboard.GetData(strType);
                    doClipboard = null;
                    msClipboardIn = new MemoryStream();
                    // StreamWriter with Encoding.Unicode writes a UTF-16 byte order mark first,
                    // which lets XmlTextReader detect the encoding.
                    StreamWriter wrClipboardIn = new StreamWriter(msClipboardIn, System.Text.Encoding.Unicode);
                    wrClipboardIn.Write(strClipboardIn);
                    wrClipboardIn.Flush();
                    // Rewinding is required; without it the reader would start at the end of the
                    // stream and find no document.
                    msClipboardIn.Position = 0;  
                    xtrClipboardIn = new XmlTextReader(msClipboardIn);
                    // DTDs are prohibited, so clipboard text containing a DTD makes the reader
                    // throw and the method returns null.
                    xtrClipboardIn.DtdProcessing = DtdProcessing.Prohibit;
                    XmlSerializer xsClipboardIn = new XmlSerializer(typeOfObject, ExtraTypes);
                    // ExtraTypes should match the array used when the object was copied, or
                    // derived members cannot be read back.
                    object objRet = xsClipboardIn.Deserialize(xtrClipboardIn);                    
                    msClipboardIn.Close();
                    return objRet;
                }
                else
                {
                    // Nothing of the requested type is on the clipboard.
                    return null;
                }
            }
            catch
            {
                // Failure path: the stream is closed if it was created, and null is returned.
                if (msClipboardIn != null)
                {
                    msClipboardIn.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// Runs the library's data-location check, then grows the project's record length when the
        /// locations need more room, and offers to add any missing card numbers when the project
        /// uses card format. Returns true only after the user-facing path raised the record length
        /// (not MaintainRecordLength), which tells the caller to refresh its view data. A final
        /// data-location check then runs against the updated settings.
        /// </summary>
        public static bool DataLocationsExtend(EntryLog elLog, ProjectDistinct pdCheck, bool logErrors)
        {
            bool fResetViewData = false;
            // Filled by CheckDataLocationsExtend with the card numbers it reports, and offered to
            // the user further down.
            CardNumberCollection cnc = new CardNumberCollection();
            // iActual receives the length the data locations actually need, which is compared with
            // RecordLength below.
            VeldaTro.Britenix.Library.CheckEntryClass.CheckDataLocationsExtend(elLog, pdCheck.Pdp, cnc, out int iActual);
            if (pdCheck.Pdp.CardDataFormat) 
            {
                if (iActual > pdCheck.Pdp.RecordLength)
                {
                    // In card format the length is capped one below DigitsForCardDivisor; e.g.
                    // with a divisor of 100, a needed length of 130 becomes 99.
                    if (iActual > (pdCheck.Pdp.DigitsForCardDivisor - 1))
                    {
                        iActual = pdCheck.Pdp.DigitsForCardDivisor - 1;
                    }
                    // MaintainRecordLength adopts the new length silently and sets no view-refresh
                    // flag.
                    if (pdCheck.Pdp.DataLocationTreatment == DataLocationTreatments.MaintainRecordLength)
                    {
                        if (iActual < 80)
                        {
                            // A minimum of 80 applies in card format; e.g. RecordLength 50 and a
                            // needed length of 60 gives 80.
                            iActual = 80;
                        }
                        pdCheck.Pdp.RecordLength = iActual;
                    }
                    else
                    {
                        // Defaults to No, so when warnings are switched off no dialog appears and
                        // the length is extended exactly as if the user had answered No.
                        DialogResult dResult = DialogResult.No;
                        if (!pdCheck.Pdp.NoWarningExtended)
                        {
                            dResult = MessageBox.Show(iActual.ToString() + AllTexts.QUE_Length_Extend, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);  
                        }
                        // Yes and No both extend the record length; only Cancel leaves it
                        // unchanged and keeps the method returning false.
                        if (dResult == DialogResult.Yes || dResult == DialogResult.No)
                        {
                            pdCheck.Pdp.RecordLength = iActual;
                            fResetViewData = true;
                        }
                        // Answering No also switches off future warnings, so later extensions
                        // happen without asking.
                        if (dResult == DialogResult.No)
                        {
                            pdCheck.Pdp.NoWarningExtended = true;
                        }
                    }

                }
                // Card numbers reported by the check are offered to the user for adding to the
                // project.
                if (cnc.Count > 0)
                {
                    // Sorted first so the prompt lists them in order, space separated, e.g. "3 7
                    // 12".
                    cnc.Sort();
                    StringBuilder sbMissing = new StringBuilder();
                    foreach (CardNumber cn in cnc)
                    {
                        if (sbMissing.Length > 0)
                        {
                            sbMissing.Append(" ");
                        }
                        sbMissing.Append(cn.CardNumberValue.ToString());
                    }
                    if (MessageBox.Show(sbMissing.ToString() + AllTexts.QUE_Card_Add, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                    {
                        // The project's card collection may not exist yet and is created on
                        // demand.
                        if (pdCheck.Pdp.CardNumberCollection == null)
                        {
                            pdCheck.Pdp.CardNumberCollection = new CardNumberCollection();
                        }
                        foreach (CardNumber cn in cnc)
                        {
                            pdCheck.Pdp.CardNumberCollection.Add(cn);
                        }
                        // Re-sorted after adding so the project's card list stays ordered.
                        pdCheck.Pdp.CardNumberCollection.Sort();
                    }
                }
            }
            else
            {
                // Without card format there is no cap and no minimum of 80; the needed length is
                // used as it is.
                if (iActual > pdCheck.Pdp.RecordLength)
                {
                    if (pdCheck.Pdp.DataLocationTreatment == DataLocationTreatments.MaintainRecordLength)
                    {
                        pdCheck.Pdp.RecordLength = iActual;
                    }
                    else
                    {
                        DialogResult dResult = DialogResult.No;
                        if (!pdCheck.Pdp.NoWarningExtended)
                        {
                            dResult = MessageBox.Show(iActual.ToString() + AllTexts.QUE_Length_Extend, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question); 
                        }
                        if (dResult == DialogResult.Yes || dResult == DialogResult.No)
                        {
                            pdCheck.Pdp.RecordLength = iActual;
                            fResetViewData = true;
                        }
                        if (dResult == DialogResult.No)
                        {
                            pdCheck.Pdp.NoWarningExtended = true;
                        }
                    }
                }
            }
            // Runs after any change to RecordLength so this check sees the updated settings;
            // logErrors decides whether problems are logged.
            VeldaTro.Britenix.Library.CheckEntryClass.CheckDataLocations(elLog, pdCheck.Pdp, logErrors);
            return fResetViewData;
        }

        /// <summary>
        /// Builds a comma-separated summary of a Question or Variable entry's settings for display;
        /// entries of any other type give an empty string. Labels come from AllTexts, and values
        /// such as names or keys are appended straight after their label. If reading the entry
        /// throws, the error is shown and the text gathered so far is returned.
        /// </summary>
        public static string EntrySettingsAsText(ProjectDetailsPortable Pdp, Entry entry)
        {
            StringBuilder sbSettings = new StringBuilder();
            try
            {
                if (entry.EntryType == EntryTypes.Question)
                {
                    // The cast relies on EntryType agreeing with the object's real class.
                    QuestionEntry entryThis = (QuestionEntry)entry;
                    // Only Beginning and End placements are mentioned; any other placement adds
                    // nothing.
                    if (entryThis.DataLocationPlacement == DataLocationPlacements.Beginning)
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_BeginLocations);
                    }
                    else if (entryThis.DataLocationPlacement == DataLocationPlacements.End)
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_EndLocations);
                    }
                    // The process-record text is appended after its label only when it holds
                    // something other than whitespace.
                    if (!string.IsNullOrWhiteSpace(entryThis.strProcessRecord))
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_Execute);
                        sbSettings.Append(entryThis.strProcessRecord);
                    }
                    if (entryThis.RecordMaxSecs > 0)
                    {
                        // RecordMaxSecs is divided by SECS_IN_MIN with integer division, so any
                        // remainder is dropped from the figure shown in parentheses.
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_Record + "(" + (entryThis.RecordMaxSecs / Constants.SECS_IN_MIN).ToString() + ")");
                    }
                    if (entryThis.FlagsInputQV != InputFlags.None)
                    {
                        // A working copy of the input flags is masked so that flags with no
                        // meaning for this entry do not count.
                        InputFlags flagsInput = entryThis.FlagsInputQV;
                        // Case flags are removed unless the answer type is Text or Real.
                        if (entry.AnswerType != AnswerType.Text && entryThis.AnswerType != AnswerType.Real)
                        {
                            flagsInput &= ~InputFlags.CaseLower;
                            flagsInput &= ~InputFlags.CaseUpper;
                        }
                        if (!entryThis.HasResponseFromList)
                        {
                            // BlankAllowed counts only when responses come from a list.
                            flagsInput &= ~InputFlags.BlankAllowed;
                        }
                        // The mask only decides whether this block is shown at all; the items
                        // listed inside still read the entry's own properties. For example, a
                        // Category question whose only flag is CaseLower masks to None, so nothing
                        // from this block appears.
                        if (flagsInput != InputFlags.None)
                        {
                            if (entryThis.SuspendInput)
                            {
                                AddTextToSB(sbSettings, AllTexts.INF_Settings_Suspend);
                            }
                            // Sample and quota use are listed only for Category answers.
                            if (entryThis.AnswerType == AnswerType.Category) 
                            {
                                if (entryThis.UseForSample)
                                {
                                    AddTextToSB(sbSettings, AllTexts.INF_Settings_Sample);
                                }
                                if (entryThis.UseForQuota)
                                {
                                    AddTextToSB(sbSettings, AllTexts.INF_Settings_Quota);
                                }
                            }
                            // For TelNo answers the lock, blank, random, case and move-on-full
                            // settings are all skipped.
                            if (entryThis.AnswerType != AnswerType.TelNo)
                            {
                                if (entryThis.AnswerLock)
                                {
                                    AddTextToSB(sbSettings, AllTexts.INF_Settings_AnswerLock);
                                }
                                if (entryThis.BlankAllowed)
                                {
                                    AddTextToSB(sbSettings, AllTexts.INF_Settings_Blank);
                                }
                                if (entryThis.RandomizeResponses)
                                {
                                    AddTextToSB(sbSettings, AllTexts.INF_Settings_Random);
                                    // A random-set name, when present, follows the random label in
                                    // parentheses.
                                    if (!string.IsNullOrWhiteSpace(entryThis.StrRandomName))
                                    {
                                        sbSettings.Append("(" + entryThis.StrRandomName + ")");
                                    }
                                }
                                if (entryThis.CaseLower)
                                {
                                    AddTextToSB(sbSettings, AllTexts.INF_Settings_Lower);
                                }
                                if (entryThis.CaseUpper)
                                {
                                    AddTextToSB(sbSettings, AllTexts.INF_Settings_Upper);
                                }
                                if (entryThis.MoveOnFull)
                                {
                                    AddTextToSB(sbSettings, AllTexts.INF_Settings_MoveOnFull);
                                }
                            }
                        }
                    }
                    // The analysis flags are reported the same way for questions and variables.
                    if (entryThis.FlagsAnalysisQV != AnalysisFlags.None)
                    {
                        if (entryThis.ZeroSuppress)
                        {
                            AddTextToSB(sbSettings, AllTexts.INF_Settings_ZeroSuppress);
                        }
                        if (entryThis.PercentCumulative)
                        {
                            AddTextToSB(sbSettings, AllTexts.INF_Settings_PercentsCumulative);
                        }
                    }
                    // The bounds are listed only when the entry has a valid-range object, and each
                    // bound only when it is set.
                    if (entryThis.EntryValidRange != null)
                    {
                        if (entryThis.ValidRangeLow != null)
                        {
                            AddTextToSB(sbSettings, AllTexts.INF_Settings_Min);
                            sbSettings.Append(entryThis.ValidRangeLow);
                        }
                        if (entryThis.ValidRangeHigh != null)
                        {
                            AddTextToSB(sbSettings, AllTexts.INF_Settings_Max);
                            sbSettings.Append(entryThis.ValidRangeHigh);
                        }
                    }
                    if (entryThis.HasResponseAsValue)
                    {
                        if (entryThis.HasOnePlusResponses)
                        {
                            // Each response adds its own "extra" label followed by its input key,
                            // so three responses give three labelled items.
                            foreach (QuestionResponse qrThis in entryThis.ResponseList)
                            {
                                AddTextToSB(sbSettings, AllTexts.INF_Settings_Extra);
                                sbSettings.Append(qrThis.InputKey);
                            }
                        }
                    }
                    // Shows the code-to entry name whenever it is non-null, even if it is empty.
                    if (entryThis.strCodeToEntryName != null)
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_CodeTo);
                        sbSettings.Append(entryThis.strCodeToEntryName);
                    }
                    if (entryThis.EntryPreSelect != null)
                    {
                        EntryPreSelectBlock epsb = entryThis.EntryPreSelect;
                        // ConstantSelect is tested before AutoSelect, so an entry with both set is
                        // reported as constant only; with neither set it counts as a preselect.
                        if (epsb.ConstantSelect)
                        {
                            AddTextToSB(sbSettings, AllTexts.INF_Settings_ConstantSelect);
                            sbSettings.Append(epsb.SelectFromEntryName);
                        }
                        else if (epsb.AutoSelect)
                        {
                            AddTextToSB(sbSettings, AllTexts.INF_Settings_Autoselect);
                            sbSettings.Append(epsb.SelectFromEntryName);
                        }
                        else
                        {
                            AddTextToSB(sbSettings, AllTexts.INF_Settings_Preselect);
                            sbSettings.Append(epsb.SelectFromEntryName);
                        }
                    }
                    // Only the file name of the picture is shown, not the folder.
                    if (entryThis.strPictureFullPath != null)
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_Picture);
                        try
                        {
                            // If GetFileName throws, the empty catch leaves the picture label
                            // without a name.
                            sbSettings.Append(Path.GetFileName(entryThis.strPictureFullPath));
                        }
                        catch
                        {
                        }
                    }
                    // Routing is summarised here only for RoutingQuestion and Go_to_Label types;
                    // other routing types add nothing at entry level.
                    if (entryThis.RoutingAfter != null)
                    {
                        RoutingAfterBlock rabThis = entryThis.RoutingAfter;
                        if (rabThis.RoutingType == RoutingTypes.RoutingQuestion)
                        {
                            AddTextToSB(sbSettings, AllTexts.INF_Settings_RoutingQuestion);
                            sbSettings.Append(rabThis.RoutingText);
                        }
                        else if (rabThis.RoutingType == RoutingTypes.Go_to_Label)
                        {
                            AddTextToSB(sbSettings, AllTexts.INF_Settings_RoutingText);
                            sbSettings.Append(rabThis.RoutingText);
                        }
                    }
                }
                else if (entry.EntryType == EntryTypes.Variable)
                {
                    // Variables report a smaller set of settings: sample, quota, ignore-case,
                    // undefined-as-zero and the analysis flags.
                    VariableEntry entryThis = (VariableEntry)entry;
                    if (entryThis.FlagsInputQV != InputFlags.None)
                    {
                        if (entryThis.AnswerType == AnswerType.Category)
                        {
                            if (entryThis.UseForSample)
                            {
                                AddTextToSB(sbSettings, AllTexts.INF_Settings_Sample);
                            }
                            if (entryThis.UseForQuota)
                            {
                                AddTextToSB(sbSettings, AllTexts.INF_Settings_Quota);
                            }
                        }
                        // IgnoreCase is shown only for variables whose responses come from a list.
                        if (entryThis.HasResponseFromList)
                        {
                            if (entryThis.IgnoreCase)
                            {
                                AddTextToSB(sbSettings, AllTexts.INF_Settings_IgnoreCase);
                            }
                        }
                        // UndefinedAsZero is shown only for variables whose responses are values.
                        if (entryThis.HasResponseAsValue)
                        {
                            if (entryThis.UndefinedAsZero)
                            {
                                AddTextToSB(sbSettings, AllTexts.INF_Settings_UndefinedAsZero);
                            }
                        }
                    }
                    if (entryThis.FlagsAnalysisQV != AnalysisFlags.None)
                    {
                        if (entryThis.ZeroSuppress)
                        {
                            AddTextToSB(sbSettings, AllTexts.INF_Settings_ZeroSuppress);
                        }
                        if (entryThis.PercentCumulative)
                        {
                            AddTextToSB(sbSettings, AllTexts.INF_Settings_PercentsCumulative);
                        }
                    }
                }
            }
            catch (Exception exLocateProgram)
            {
                // After an error the partial summary is still returned below.
                MessageBox.Show(exLocateProgram.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // The result is never null; an entry with nothing to report gives "".
            if (sbSettings.Length > 0)
            {
                return sbSettings.ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Summarises a response's input settings as comma-separated text. The flag-based items
        /// apply to every response; question responses also add their filter (when IncludeFilter is
        /// true) and their routing. Errors are shown and the partial text is returned.
        /// </summary>
        public static string ResponseInputSettingsAsText(Response response, bool IncludeFilter)
        {
            StringBuilder sbSettings = new StringBuilder();
            try
            {
                // Individual flags are read only when at least one response flag is set.
                if (response.FlagsResponse != ResponseFlags.None)
                {
                    if (response.RejectSupplemental)
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_Supplemental);
                    }
                    if (response.RejectEmbedded)
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_Embedded);
                    }
                    if (response.RefuseInput)
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_Refuse);
                    }
                    if (response.SuspendInput)
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_Suspend);
                    }
                    if (response.SingleOnly)
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_Single);
                    }
                    if (response.FixedPosition)
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_Fixed);
                    }
                    if (response.IgnoreFilter)
                    { 
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_IgnoreFilter);
                    }                
                }
                // The QuestionResponse casts below rely on EntryType matching the object's real
                // class.
                if (response.EntryType == EntryTypes.Question)
                {
                    if (IncludeFilter)
                    {
                        if (((QuestionResponse)response).BaseFilter != null)
                        {
                            // Only filters of type FilterResponse are listed, followed by the base
                            // name.
                            if (((QuestionResponse)response).BaseFilter.FilterType == FilterTypes.FilterResponse)
                            {
                                AddTextToSB(sbSettings, AllTexts.INF_Settings_FilterResponse);
                                sbSettings.Append(((QuestionResponse)response).BaseFilter.BaseName);
                            }
                        }
                    }
                    if (((QuestionResponse)response).RoutingAfter != null)
                    {
                        // A routing block whose type is None adds nothing.
                        if (((QuestionResponse)response).RoutingAfter.RoutingType != RoutingTypes.None)
                        {
                            RoutingAfterBlock rabThis = ((QuestionResponse)response).RoutingAfter;
                            // Close and Ineligible show just a label; question and label routing
                            // also append the routing text.
                            if (rabThis.RoutingType == RoutingTypes.CloseInterview)
                            {
                                AddTextToSB(sbSettings, AllTexts.INF_Settings_Close);
                            }
                            else if (rabThis.RoutingType == RoutingTypes.Ineligible)
                            {
                                AddTextToSB(sbSettings, AllTexts.INF_Settings_Ineligible);
                            }
                            else if (rabThis.RoutingType == RoutingTypes.RoutingQuestion)
                            {
                                AddTextToSB(sbSettings, AllTexts.INF_Settings_RoutingQuestion);
                                sbSettings.Append(rabThis.RoutingText);
                            }
                            else if (rabThis.RoutingType == RoutingTypes.Go_to_Label)
                            {
                                AddTextToSB(sbSettings, AllTexts.INF_Settings_RoutingText);
                                sbSettings.Append(rabThis.RoutingText);
                            }
                        }
                    }
                }
            }
            catch (Exception exLocateProgram)
            {
                MessageBox.Show(exLocateProgram.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            if (sbSettings.Length > 0)
            {
                return sbSettings.ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Summarises a response's analysis settings: an optional score, a rank-level marker and
        /// the flag-based options. Errors are shown and the partial text is returned.
        /// </summary>
        public static string ResponseAnalysisSettingsAsText(Response response, bool IncludeScore)
        {
            StringBuilder sbSettings = new StringBuilder();
            try
            {
                if (IncludeScore)
                {
                    // The score is included only when asked for and when its text holds more than
                    // whitespace.
                    if (!string.IsNullOrWhiteSpace(response.ScoreAsText))
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_Score);
                        sbSettings.Append(response.ScoreAsText);
                    }
                }
                // For rank levels above 1 the level and any begin/end marker form one item; e.g.
                // RankLevel 3 with RankBegin gives "RL3 " followed by the rank-begin text.
                if (response.RankLevel > 1)
                {
                    string strBeginEnd = "";
                    if (response.RankBegin)
                    {
                        strBeginEnd = AllTexts.INF_Settings_RankBegin;
                    }
                    else if (response.RankEnd)
                    {
                        strBeginEnd = AllTexts.INF_Settings_RankEnd;
                    }
                    // Begin takes priority over End; when neither is set the item ends with a
                    // trailing space.
                    AddTextToSB(sbSettings, "RL" + response.RankLevel.ToString() + " " + strBeginEnd);
                }
                if (response.FlagsResponse != ResponseFlags.None)
                {
                    if (response.ZeroSuppress)
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_ZeroSuppress);
                    }
                    if (response.Suppress)
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_Suppress);
                    }
                    // For levels 0 and 1 the begin and end markers are listed as separate items,
                    // and both can appear.
                    if (response.RankLevel <= 1)
                    {
                        if (response.RankBegin)
                        {
                            AddTextToSB(sbSettings, AllTexts.INF_Settings_RankBegin);
                        }
                        if (response.RankEnd)
                        {
                            AddTextToSB(sbSettings, AllTexts.INF_Settings_RankEnd);
                        }
                    }
                    if (response.PageThrow)
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_PageThrow);
                    }
                    if (response.BaseForFollowing)
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_BaseForFollowing);
                    }
                    if (response.NoFigures)
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_NoFigures);
                    }
                    if (response.Sum)
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_SumRows);
                    }
                    if (response.Ignore)
                    {
                        AddTextToSB(sbSettings, AllTexts.INF_Settings_Ignore);
                    }
                }

            }
            catch (Exception exLocateProgram)
            {
                MessageBox.Show(exLocateProgram.Message, AllTexts.INF_Banner_Screen, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            if (sbSettings.Length > 0)
            {
                return sbSettings.ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Adds an item to a running list, putting the comma separator before every item except the
        /// first: adding "A" then "B" gives "A" + separator + "B". Values appended later with
        /// Append stick directly to the last label with no separator.
        /// </summary>
        private static void AddTextToSB(StringBuilder sbSoFar, string strText)
        {
            if (sbSoFar.Length > 0)
            {
                sbSoFar.Append(AllTexts.INF_Separator_Comma);
            }
            sbSoFar.Append(strText);

        }
        /// <summary>
        /// Prepares multi-line text for one-line display by swapping each Environment.NewLine for
        /// the newline display marker; null gives "". A lone line feed that is not a full
        /// Environment.NewLine is left as it is.
        /// </summary>
        public static string TextToDisplay(string Text)
        {
            if (Text == null)
            {
                return "";
            }
            else
            {
                return Text.Replace(Environment.NewLine, AllTexts.INF_Display_Newline);
            }
        }

        /// <summary>
        /// Forces the MakeRoomAfterLocations treatment; when it is already set nothing happens, so
        /// no change event or file lock is triggered.
        /// </summary>
        public static void FixDataLocations(ProjectDistinct pdMain, Form formOwner)
        {
            if (pdMain.Pdp.DataLocationTreatment != DataLocationTreatments.MakeRoomAfterLocations)
            {
                pdMain.Pdp.DataLocationTreatment = DataLocationTreatments.MakeRoomAfterLocations;
                ProjectHasBeenChanged(pdMain, formOwner);
            }
        }

        /// <summary>
        /// Marks the project as having CSV data; repeated calls after the first do nothing and
        /// raise no change event.
        /// </summary>
        public static void FixForCSVData(ProjectDistinct pdMain, Form formOwner)
        {
            if (!pdMain.Pdp.HasCSVData)
            {
                pdMain.Pdp.HasCSVData = true;
                ProjectHasBeenChanged(pdMain, formOwner);
            }
        }
        /// <summary>
        /// Central path for a project-level change. The first change to a saved, unlocked project
        /// tries to lock its file; if the file changed on disk or the lock fails and the user picks
        /// reload, the method returns without posting the change. Otherwise the project's change
        /// event is raised with formOwner.
        /// </summary>
        public static void ProjectHasBeenChanged(ProjectDistinct pdMain, Form formOwner)
        {
            // The lock is attempted only once: clipboard projects, projects with no path and
            // projects already locked or already failed go straight to the change event.
            if (!pdMain.Pdp.IsClipboard && !pdMain.Pdp.HasBeenLocked && !pdMain.Pdp.HasFailedToLock && pdMain.Pdp.FullPath != null)
            {
                LockTheQDF(pdMain, out bool reloadRequested);
                if (reloadRequested)
                {
                    // A reload is pending, so the change is not posted; the project is about to be
                    // replaced.
                    return;
                }
                // Still unlocked after LockTheQDF means the file could not be opened for writing.
                if (!pdMain.Pdp.HasBeenLocked)
                {
                    // That call sets HasFailedToLock, so later changes skip the lock attempt and
                    // go straight to the event.
                    UnableToLockTheQDF(pdMain.Pdp, out bool reloadChosen);
                    if (reloadChosen)
                    {
                        return;
                    }
                }
            }
            // Also reached when the user declined to reload after a failed lock; the change is
            // still recorded in memory.
            pdMain.Pdp.ProjectChangedPostEvent(true, formOwner);
        }

        /// <summary>
        /// Entry-level version of ProjectHasBeenChanged with the same lock and reload rules; it
        /// raises the entry-changed event for entryChanged instead. A null project is ignored
        /// entirely.
        /// </summary>
        public static void EntryHasBeenChanged(ProjectDistinct pdMain, Form formOwner, Entry entryChanged)
        {
            if (pdMain != null)
            {
                if (!pdMain.Pdp.IsClipboard && !pdMain.Pdp.HasBeenLocked && !pdMain.Pdp.HasFailedToLock && pdMain.Pdp.FullPath != null)
                {
                    LockTheQDF(pdMain, out bool reloadRequested);
                    if (reloadRequested)
                    {
                        return;
                    }
                    if (!pdMain.Pdp.HasBeenLocked)
                    {
                        UnableToLockTheQDF(pdMain.Pdp, out bool reloadChosen);
                        if (reloadChosen)
                        {
                            return;
                        }
                    }
                }
                pdMain.Pdp.EntryChangedPostEvent(formOwner, entryChanged);
            }
        }

        /// <summary>
        /// Takes the write lock on the project file, keeping it open in the project's
        /// FileStreamQDF. If the file was written since DtLastChangedQDF, no lock is taken: the
        /// project is marked failed, a reload is requested and ReloadRequested comes back true.
        /// Open errors are shown and leave HasBeenLocked false, which callers treat as a failed
        /// lock.
        /// </summary>
        public static void LockTheQDF(ProjectDistinct pdMain, out bool ReloadRequested)
        {
            ReloadRequested = false;
            try
            {
                // The same guard as in the callers, so a direct call on a clipboard, unsaved,
                // locked or failed project does nothing.
                if (!pdMain.Pdp.IsClipboard && !pdMain.Pdp.HasBeenLocked && !pdMain.Pdp.HasFailedToLock && pdMain.Pdp.FullPath != null)
                {
                    // Any stream still held is closed first; CloseTheQDF also clears both lock
                    // flags when a stream existed.
                    CloseTheQDF(pdMain);
                    try
                    {
                        // A later write time on disk means another program or user saved the file
                        // after it was loaded or last saved here.
                        if (File.GetLastWriteTimeUtc(pdMain.Pdp.FullPath) > pdMain.Pdp.DtLastChangedQDF)
                        {
                            // Marking the lock as failed stops later changes from trying again
                            // before the reload.
                            pdMain.Pdp.HasFailedToLock = true;
                            MessageBox.Show(pdMain.Pdp.FullPath + " " + AllTexts.ERR_File_Modified, AllTexts.INF_Banner_Request,
                                 MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            pdMain.Pdp.ReloadRequestedPostEvent();
                            ReloadRequested = true;
                        }
                        else
                        {
                            // FileShare.Read lets others read the file while this process holds
                            // the only write access.
                            pdMain.FileStreamQDF = new FileStream(pdMain.Pdp.FullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                            pdMain.Pdp.HasBeenLocked = true;
                        }
                    }
                    catch (Exception exLockFile)
                    {
                        // Two messages appear, the local reason first and then the system's;
                        // HasBeenLocked stays false, so the caller goes on to UnableToLockTheQDF.
                        MessageBox.Show(pdMain.Pdp.FullPath + " " + AllTexts.ERR_File_PreLock, AllTexts.INF_Banner_Request,
                             MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        MessageBox.Show(exLockFile.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
            catch (Exception exOpenFile)
            {
                MessageBox.Show(exOpenFile.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Marks the lock as failed and asks whether to reload. Yes posts a reload request and sets
        /// ReloadRequested; No warns that the project cannot be saved and leaves ReloadRequested
        /// false, so the caller still posts the change.
        /// </summary>
        private static void UnableToLockTheQDF(ProjectDetailsPortable Pdp, out bool ReloadRequested)
        {
            ReloadRequested = false;
            // Set before asking, so no later change retries the lock regardless of the answer.
            Pdp.HasFailedToLock = true;
            DialogResult dResult = MessageBox.Show(AllTexts.QUE_File_Reload, AllTexts.INF_Banner_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dResult == DialogResult.Yes)
            {
                Pdp.ReloadRequestedPostEvent();
                ReloadRequested = true;
            }
            else
            {
                MessageBox.Show(AllTexts.ERR_File_NoSave, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Releases the project file lock. With no open stream it returns at once and leaves the
        /// lock flags as they are; otherwise it closes the stream and clears both flags, so the
        /// next change tries to lock again.
        /// </summary>
        public static void CloseTheQDF(ProjectDistinct pdMain)
        {
            try
            {
                if (pdMain.FileStreamQDF == null)
                {
                    return;
                }
                pdMain.FileStreamQDF.Close();
                pdMain.FileStreamQDF = null;
                // Both flags are cleared together, which also lifts an earlier failed-lock state.
                pdMain.Pdp.HasBeenLocked = false;
                pdMain.Pdp.HasFailedToLock = false;
                return;
            }
            catch (Exception exFileClose)
            {
                // A close error is shown, and the stream and flags are left unchanged.
                MessageBox.Show(exFileClose.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
        }
        /// <summary>
        /// Picks an image-list index for an entry: by default the numeric value of its EntryType,
        /// with fixed overrides for verification filters and for routing-before and routing-after
        /// program entries.
        /// </summary>
        public static int GetImageIndexForEntry(Entry entry)
        {
            // The cast means changing the order of EntryTypes shifts the default images.
            int iIndex = (int)entry.EntryType;
            if (entry.EntryType == EntryTypes.Filter)
            {
                if (((FilterEntry)entry).FilterEntryType == FilterEntryTypes.Verification)
                {
                    iIndex = 9;
                }
            }
            if (entry.EntryType == EntryTypes.Program)
            {
                if (((ProgramEntry)entry).ProgramEntryType == ProgramEntryTypes.RoutingBefore)
                {
                    iIndex = 11;
                }
                else if (((ProgramEntry)entry).ProgramEntryType == ProgramEntryTypes.RoutingAfter)
                {
                    iIndex = 12;
                }
            }
            return iIndex;
        }
        /// <summary>
        /// Saves the project as gzip-compressed, indented XML at sFileName and returns true on
        /// success; errors are shown and give false. RemoveEmptyArrays runs first and changes the
        /// in-memory project too, so after a save its empty collections are null.
        /// </summary>
        public static bool SaveQPSMRpr(string sFileName, ProjectDistinct pdSave)
        {
            RemoveEmptyArrays(pdSave);
            bool ThisDone = false;
            FileStream fsDest = null;
            GZipStream gzsDest = null;
            XmlWriter xmlwDest = null;
            try
            {
                // File.Create overwrites any existing file, so a failed save can leave a truncated
                // file behind.
                fsDest = File.Create(sFileName);
                gzsDest = new GZipStream(fsDest, System.IO.Compression.CompressionMode.Compress);
                // Entitized newlines keep line breaks inside text values through a reload, and
                // CloseOutput lets closing the writer also close the gzip and file streams.
                XmlWriterSettings xwSettings = new XmlWriterSettings
                {
                    NewLineHandling = NewLineHandling.Entitize,
                    Indent = true,
                    IndentChars = " ",
                    CloseOutput = true


                };
                xmlwDest = XmlWriter.Create(gzsDest, xwSettings);
                XmlSerializer xsUpdate = new XmlSerializer(typeof(ProjectDetailsPortable), General.GetExtraTypes());
                xsUpdate.Serialize(xmlwDest, pdSave.Pdp);
                // Four spaces of whitespace are written after the serialized document.
                xmlwDest.WriteWhitespace("    ");
                ThisDone = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // Closes only the outermost object that exists: the writer closes the gzip stream and
            // the file through CloseOutput, so the inner references are nulled to avoid closing
            // them again.
            if (xmlwDest != null)
            {
                xmlwDest.Close();
                gzsDest = null;
                fsDest = null;
            }
            // Reached only when the writer was never created; closing gzip also closes the file.
            if (gzsDest != null)
            {
                gzsDest.Close();
                fsDest = null;
            }
            if (fsDest != null)
            {
                fsDest.Close();
            }
            return ThisDone;
        }
        /// <summary>
        /// Loads a project saved by SaveQPSMRpr: it decompresses the file, deserializes
        /// ProjectDetailsPortable, refreshes entry locations, marks the file type as a package and
        /// records the path. pdCheck is always a new ProjectDistinct, even on failure, so callers
        /// must check the return value before using it.
        /// </summary>
        public static bool LoadQPSMRpr(String strFullName, out ProjectDistinct pdCheck)
        {
            pdCheck = new ProjectDistinct();
            bool ThisDone = false;
            FileStream fsSource = null;
            GZipStream gzsSource = null;
            XmlReader xmlrSource = null;
            try
            {
                fsSource = new FileStream(strFullName, FileMode.Open, FileAccess.Read);
                gzsSource = new System.IO.Compression.GZipStream(fsSource, System.IO.Compression.CompressionMode.Decompress);
                // CloseInput means closing the reader also closes the gzip and file streams.
                xmlrSource = System.Xml.XmlReader.Create(gzsSource, new XmlReaderSettings { CloseInput = true });
                XmlSerializer xsSource = new XmlSerializer(typeof(ProjectDetailsPortable), General.GetExtraTypes());
                pdCheck.Pdp = (ProjectDetailsPortable)xsSource.Deserialize(xmlrSource);
                // Entry location data is refreshed right after loading so it reflects the entries
                // just read.
                pdCheck.Pdp.EntryLocsGlobalChanged();
                pdCheck.Pdp.ftiu = FileTypeInUse.FTIU_QPSMR_Package;
                // The path is set last, only once deserialization has succeeded.
                GeneralProject.SetProjectFullPath(pdCheck.Pdp, strFullName);
                ThisDone = true;
            }
            catch (Exception exReadCode)
            {
                // The inner exception's message, which XmlSerializer usually carries, is added
                // when present; otherwise only the outer message appears.
                MessageBox.Show(exReadCode.Message + " " + exReadCode.InnerException?.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // Same outermost-first cleanup as in SaveQPSMRpr.
            if (xmlrSource != null)
            {
                xmlrSource.Close();
                gzsSource = null;
                fsSource = null;
            }
            if (gzsSource != null)
            {
                gzsSource.Close();
                fsSource = null;
            }
            if (fsSource != null)
            {
                fsSource.Close();
            }
            return ThisDone;
        }

        /// <summary>
        /// Builds an input file header. A fresh 8-byte random key is recorded in the header and
        /// also spliced into a copy of the project's base key, and the base IV is reversed with one
        /// byte taken from the random key. The input options are serialized, compressed and
        /// AES-encrypted into Options, while the whole project is only compressed into
        /// Questionnaire. GetInputFileHeader must derive the same key and IV to read the options
        /// back.
        /// </summary>
        public static InputFileHeader CreateInputFileHeader(ProjectDistinct pdMain)       
        {
            InputFileHeader ifhReturned = new InputFileHeader();
            MemoryStream msHeader;
            GZipStream gzsHeader = null;
            XmlWriter xmlwHeader = null;
            // i starts at 5 and becomes 6 below, so the random key goes into offsets 12 to 19 and
            // IV byte 7 is taken from random byte 5.
            int i = 5;
            try
            {
                // Cloned so the splice below never changes the project's stored key.
                byte[] arrKey = (byte[])pdMain.Pdp.InputFileKey.Clone();
                int iByte = pdMain.Pdp.InputFileIV.Length;
                i++;
                byte[] arrIV = new byte[iByte];         
                // The IV is reversed: for a 16-byte IV, arrIV[15] is IV[0] and arrIV[0] is IV[15].
                for (int j = 0; j < iByte; j++)
                {
                    arrIV[iByte - j - 1] = pdMain.Pdp.InputFileIV[j];
                }
                RNGCryptoServiceProvider rndKey = new RNGCryptoServiceProvider();
                byte[] arrRandomKey = new byte[8];
                // Eight random bytes, none of them zero.
                rndKey.GetNonZeroBytes(arrRandomKey);
                ifhReturned.Version = "QPSMR Input V1";
                ifhReturned.ProjectName = pdMain.Pdp.ProjectName;
                ifhReturned.UserCreated = Environment.UserName;
                ifhReturned.DateCreated = DateTime.Now;
                ifhReturned.Key = arrRandomKey;
                // With i at 6 the copy starts at offset 12, so the base key must be at least 20
                // bytes long or CopyTo throws.
                ifhReturned.Key.CopyTo(arrKey, i + i);
                // arrIV[7] is set from Key[5]; GetInputFileHeader reaches the same indexes
                // starting from i = 4.
                arrIV[i + 1] = ifhReturned.Key[i - 1];

                AesCryptoServiceProvider cspInput = new AesCryptoServiceProvider();
                // The key and block sizes come from EntryConstants; the key and IV lengths must
                // suit them, or the assignments below throw.
                cspInput.KeySize = EntryConstants.KeySizePackage;
                cspInput.BlockSize = EntryConstants.BlockSizePackage;
                cspInput.Key = arrKey;
                cspInput.IV = arrIV;
                cspInput.Padding = PaddingMode.PKCS7;
                msHeader = new MemoryStream();
                // Write chain: XML writer, then gzip, then AES encryption, then memory, so the
                // options are compressed before they are encrypted.
                CryptoStream csInputStream = new CryptoStream(msHeader, cspInput.CreateEncryptor(), CryptoStreamMode.Write);
                gzsHeader = new GZipStream(csInputStream, System.IO.Compression.CompressionMode.Compress);
                XmlWriterSettings xmlwsHeader = new XmlWriterSettings();
                xmlwsHeader.NewLineHandling = NewLineHandling.Entitize;
                xmlwsHeader.CloseOutput = true;
                xmlwHeader = XmlWriter.Create(gzsHeader, xmlwsHeader); 
                XmlSerializer xsUpdate = new XmlSerializer(typeof(InputFileOptions));
                xsUpdate.Serialize(xmlwHeader, pdMain.Pdp.ifo);
                // Closing the writer cascades down the chain, and closing the crypto stream writes
                // its final padded block; ToArray still works on the closed memory stream.
                xmlwHeader.Close();
                xmlwHeader = null;
                gzsHeader = null;
                ifhReturned.Options = msHeader.ToArray();                        
                
                // The questionnaire copy reuses the same writer settings but is only compressed,
                // not encrypted.
                msHeader = new MemoryStream();
                gzsHeader = new GZipStream(msHeader, System.IO.Compression.CompressionMode.Compress);
                xmlwsHeader.NewLineHandling = NewLineHandling.Entitize;
                xmlwsHeader.CloseOutput = true;
                xmlwHeader = System.Xml.XmlWriter.Create(gzsHeader, xmlwsHeader);
                XmlSerializer xsUpdate2 = new XmlSerializer(typeof(ProjectDetailsPortable), General.GetExtraTypes());
                xsUpdate2.Serialize(xmlwHeader, pdMain.Pdp);
                xmlwHeader.Close();
                xmlwHeader = null;
                gzsHeader = null;
                ifhReturned.Questionnaire = msHeader.ToArray();   
                msHeader = null;
            }
            catch (Exception exCreateHeader)
            {
                // On failure the header is still returned, filled only up to the step that failed.
                MessageBox.Show(exCreateHeader.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // Cleanup closes whichever writer or gzip stream an exception left open; the closes
            // cascade as on the success path.
            if (xmlwHeader != null)
            {
                xmlwHeader.Close();
                gzsHeader = null;
            }
            if (gzsHeader != null)
            {
                gzsHeader.Close();
            }
            return ifhReturned;
        }
        /// <summary>
        /// Reads a header made by CreateInputFileHeader: it rebuilds the AES key and IV, decrypts
        /// and decompresses the options into ifo, then decompresses the project into pdCheck.Pdp.
        /// Returns true only when both parts are read; an error in the options stage returns false
        /// at once, while a project error is shown and still reaches the cleanup.
        /// </summary>
        public static bool GetInputFileHeader(InputFileHeader ifh, out InputFileOptions ifo, out ProjectDistinct pdCheck)       
        {
            bool ThisDone = false;
            ifo = new InputFileOptions();
            pdCheck = new ProjectDistinct();
            MemoryStream msHeader;
            CryptoStream csHeader;
            XmlReader xmlrHeader = null;
            GZipStream gzsHeader = null;
            // i starts at 4 and becomes 6, giving the same offsets as when writing: key splice at
            // 12, IV byte 7 from header key byte 5.
            int i = 4;
            try
            {
                // The base key and IV come from a newly constructed ProjectDistinct rather than a
                // loaded project, so they depend on what that constructor provides.
                byte[] arrKey = (byte[])pdCheck.Pdp.InputFileKey.Clone();
                int iByte = pdCheck.Pdp.InputFileIV.Length;
                i += 2;
                byte[] arrIV = new byte[iByte];
                for (int j = 0; j < iByte; j++)
                {
                    arrIV[iByte - j - 1] = pdCheck.Pdp.InputFileIV[j];
                }
                ifh.Key.CopyTo(arrKey, i + i);
                arrIV[i + 1] = ifh.Key[i - 1];
                AesCryptoServiceProvider cspInput = new AesCryptoServiceProvider();
                cspInput.KeySize = EntryConstants.KeySizePackage;
                cspInput.BlockSize = EntryConstants.BlockSizePackage;
                cspInput.Key = arrKey;
                cspInput.IV = arrIV;
                cspInput.Padding = PaddingMode.PKCS7;

                // The read chain mirrors the write chain: memory, AES decryption, gzip, then XML.
                msHeader = new MemoryStream(ifh.Options);
                csHeader = new CryptoStream(msHeader, cspInput.CreateDecryptor(), CryptoStreamMode.Read);
                gzsHeader = new GZipStream(csHeader, System.IO.Compression.CompressionMode.Decompress);
                XmlReaderSettings xmlrSettings = new XmlReaderSettings();
                // Whitespace between elements is skipped while reading the options.
                xmlrSettings.IgnoreWhitespace = true;
                xmlrHeader = XmlReader.Create(gzsHeader, xmlrSettings);
                XmlSerializer xsUpdate = new XmlSerializer(typeof(InputFileOptions));
                ifo = (InputFileOptions)xsUpdate.Deserialize(xmlrHeader);
                xmlrHeader.Close();
                xmlrHeader = null;
                gzsHeader = null;
                csHeader = null;
                // The questionnaire part was never encrypted, so only gzip sits between the bytes
                // and the reader.
                msHeader = new MemoryStream(ifh.Questionnaire);
                gzsHeader = new GZipStream(msHeader, System.IO.Compression.CompressionMode.Decompress);
                xmlrHeader = XmlReader.Create(gzsHeader);
                XmlSerializer xsUpdate2 = new XmlSerializer(typeof(ProjectDetailsPortable), General.GetExtraTypes());
                try
                {
                    // A second new ProjectDistinct replaces the one used for the key, so pdCheck
                    // holds only the deserialized project.
                    pdCheck = new ProjectDistinct();
                    pdCheck.Pdp = (ProjectDetailsPortable)xsUpdate2.Deserialize(xmlrHeader);
                    ThisDone = true;
                }
                catch (Exception exReadCode)
                {
                    MessageBox.Show(exReadCode.Message + " " + exReadCode.InnerException.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            catch (Exception exReadCode)
            {
                // Errors outside the inner try return false at once, before the cleanup below.
                MessageBox.Show(exReadCode.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            // Closes the outermost open reader or stream; each close also closes the streams
            // beneath it, so the inner references are nulled.
            if (xmlrHeader != null)
            {
                xmlrHeader.Close();
                gzsHeader = null;
                csHeader = null;
                msHeader = null;
            }
            if (gzsHeader != null)
            {
                gzsHeader.Close();
                csHeader = null;
                msHeader = null;
            }
            if (csHeader != null)
            {
                csHeader.Close();
                msHeader = null;
            }
            if (msHeader != null)
            {
                msHeader.Close();
            }
            return ThisDone;
        }

        /// <summary>
        /// Analysis counterpart of CreateInputFileHeader, using the project's analysis key and IV
        /// and its analysis options. It adds a third, compressed but unencrypted part holding the
        /// data block's DataSet. Its IV splice uses different indexes from the input header, and
        /// GetAnalysisFileHeader matches them.
        /// </summary>
        public static AnalysisFileHeader CreateAnalysisFileHeader(ProjectDistinct pdMain, DataRecordBlock drb)
        {
            AnalysisFileHeader afhAF = new AnalysisFileHeader();
            MemoryStream msHeader;
            GZipStream gzsHeader = null;
            XmlWriter xmlwHeader = null;
            // i goes from 4 to 6, so the random key is copied into offsets 12 to 19 of the key
            // copy.
            int i = 4;
            try
            {
                byte[] arrKey = (byte[])pdMain.Pdp.AnalysisFileKey.Clone();
                int iByte = pdMain.Pdp.AnalysisFileIV.Length;
                i += 2;
                byte[] arrIV = new byte[iByte];
                for (int j = 0; j < iByte; j++)
                {
                    arrIV[iByte - j - 1] = pdMain.Pdp.AnalysisFileIV[j];
                }
                RNGCryptoServiceProvider rndKey = new RNGCryptoServiceProvider();
                byte[] arrRandomKey = new byte[8];
                rndKey.GetNonZeroBytes(arrRandomKey);
                afhAF.Version = "QPSMR Analysis V1";
                afhAF.ProjectName = pdMain.Pdp.ProjectName;
                afhAF.UserCreated = Environment.UserName;
                afhAF.DateCreated = DateTime.Now;
                afhAF.Key = arrRandomKey;     
                afhAF.Key.CopyTo(arrKey, i + i);
                // Here IV byte 5 takes random key byte 7, the reverse of the input header's 7 and
                // 5.
                arrIV[i - 1] = afhAF.Key[i + 1];
                AesCryptoServiceProvider cspAnalysis = new AesCryptoServiceProvider();
                cspAnalysis.KeySize = EntryConstants.KeySizePackage;
                cspAnalysis.BlockSize = EntryConstants.BlockSizePackage;
                cspAnalysis.Key = arrKey;
                cspAnalysis.IV = arrIV;
                cspAnalysis.Padding = PaddingMode.PKCS7;
                msHeader = new MemoryStream();
                // Same write chain as the input header: XML, gzip, AES, memory.
                CryptoStream csAnalysisStream = new CryptoStream(msHeader, cspAnalysis.CreateEncryptor(), CryptoStreamMode.Write);
                gzsHeader = new GZipStream(csAnalysisStream, System.IO.Compression.CompressionMode.Compress);
                XmlWriterSettings xmlwsHeader = new XmlWriterSettings();
                xmlwsHeader.NewLineHandling = NewLineHandling.Entitize;
                xmlwsHeader.CloseOutput = true;
                xmlwHeader = XmlWriter.Create(gzsHeader, xmlwsHeader);
                XmlSerializer xsUpdate = new XmlSerializer(typeof(AnalysisFileOptions));
                xsUpdate.Serialize(xmlwHeader, pdMain.Pdp.afo);
                xmlwHeader.Close();
                xmlwHeader = null;
                gzsHeader = null;
                // Options holds the encrypted bytes once the writer close has flushed the whole
                // chain.
                afhAF.Options = msHeader.ToArray();
                msHeader = new MemoryStream();
                gzsHeader = new GZipStream(msHeader, System.IO.Compression.CompressionMode.Compress);
                xmlwsHeader.NewLineHandling = NewLineHandling.Entitize;
                xmlwsHeader.CloseOutput = true; 
                xmlwHeader = System.Xml.XmlWriter.Create(gzsHeader, xmlwsHeader);
                XmlSerializer xsUpdate2 = new XmlSerializer(typeof(ProjectDetailsPortable), General.GetExtraTypes());
                xsUpdate2.Serialize(xmlwHeader, pdMain.Pdp);
                xmlwHeader.Close();
                xmlwHeader = null;
                gzsHeader = null;
                afhAF.Questionnaire = msHeader.ToArray();   
                msHeader = null;
                // The data set is serialized through XmlSerializer and compressed the same way as
                // the questionnaire.
                msHeader = new MemoryStream();
                gzsHeader = new GZipStream(msHeader, System.IO.Compression.CompressionMode.Compress);
                xmlwsHeader.NewLineHandling = NewLineHandling.Entitize;
                xmlwsHeader.CloseOutput = true; 
                xmlwHeader = System.Xml.XmlWriter.Create(gzsHeader, xmlwsHeader);
                XmlSerializer xsUpdate3 = new XmlSerializer(typeof(DataSet));
                xsUpdate3.Serialize(xmlwHeader, drb.DataSet);
                xmlwHeader.Close();
                xmlwHeader = null;
                gzsHeader = null;
                // On success the header carries three separate byte arrays: options, questionnaire
                // and data set.
                afhAF.DataSet = msHeader.ToArray();
                msHeader = null;
            }
            catch (Exception exCreateHeader)
            {
                MessageBox.Show(exCreateHeader.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            if (xmlwHeader != null)
            {
                xmlwHeader.Close();
                gzsHeader = null;
            }
            if (gzsHeader != null)
            {
                gzsHeader.Close();
            }
            return afhAF;
        }

        /// <summary>
        /// Reads a header made by CreateAnalysisFileHeader into options, project and data set.
        /// Returns true only when the data set is read. A project read error shows a message and
        /// returns false immediately; a data set error is shown and still reaches the cleanup.
        /// </summary>
        public static bool GetAnalysisFileHeader(AnalysisFileHeader afh, out AnalysisFileOptions afo, out ProjectDistinct pdCheck, out DataSet dataset)  
        {
            bool ThisDone = false;
            afo = new AnalysisFileOptions();
            pdCheck = new ProjectDistinct();
            dataset = new DataSet();
            MemoryStream msHeader;
            CryptoStream csHeader;
            XmlReader xmlrHeader = null;
            GZipStream gzsHeader = null;
            // i goes from 5 to 6, matching the writer: key splice at 12 and IV byte 5 from key
            // byte 7.
            int i = 5;
            try
            {
                byte[] arrKey = (byte[])pdCheck.Pdp.AnalysisFileKey.Clone();
                int iByte = pdCheck.Pdp.AnalysisFileIV.Length;
                i++;
                byte[] arrIV = new byte[iByte];
                for (int j = 0; j < iByte; j++)
                {
                    arrIV[iByte - j - 1] = pdCheck.Pdp.AnalysisFileIV[j];
                }

                afh.Key.CopyTo(arrKey, i + i);
                // Must mirror CreateAnalysisFileHeader exactly, or decryption fails and the outer
                // catch returns false.
                arrIV[i - 1] = afh.Key[i + 1];
                AesCryptoServiceProvider cspAnalysis = new AesCryptoServiceProvider();
                cspAnalysis.KeySize = EntryConstants.KeySizePackage;
                cspAnalysis.BlockSize = EntryConstants.BlockSizePackage;
                cspAnalysis.Key = arrKey;
                cspAnalysis.IV = arrIV;
                cspAnalysis.Padding = PaddingMode.PKCS7;

                // Decryption chain: memory, AES, gzip, XML.
                msHeader = new MemoryStream(afh.Options);
                csHeader = new CryptoStream(msHeader, cspAnalysis.CreateDecryptor(), CryptoStreamMode.Read);
                gzsHeader = new GZipStream(csHeader, System.IO.Compression.CompressionMode.Decompress);
                XmlReaderSettings xmlrSettings = new XmlReaderSettings();
                xmlrSettings.IgnoreWhitespace= true;
                xmlrHeader = XmlReader.Create(gzsHeader, xmlrSettings);
                XmlSerializer xsUpdate = new XmlSerializer(typeof(AnalysisFileOptions));
                afo = (AnalysisFileOptions)xsUpdate.Deserialize(xmlrHeader);
                xmlrHeader.Close();
                xmlrHeader = null;
                gzsHeader = null;
                csHeader = null;
                msHeader = new MemoryStream(afh.Questionnaire);
                gzsHeader = new GZipStream(msHeader, System.IO.Compression.CompressionMode.Decompress);
                xmlrHeader = XmlReader.Create(gzsHeader);
                XmlSerializer xsUpdate2 = new XmlSerializer(typeof(ProjectDetailsPortable), General.GetExtraTypes());
 
                try
                {
                    // This ProjectDistinct is built with the current user name, unlike the one
                    // used to read the key.
                    pdCheck = new ProjectDistinct(Environment.UserName);
                    pdCheck.Pdp = (ProjectDetailsPortable)xsUpdate2.Deserialize(xmlrHeader);
                }
                catch (Exception exReadCode)
                {
                    MessageBox.Show(exReadCode.Message + " " + exReadCode.InnerException.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                // The data set part is read only after the project has been read.
                msHeader = new MemoryStream(afh.DataSet);
                gzsHeader = new GZipStream(msHeader, System.IO.Compression.CompressionMode.Decompress); 
                xmlrHeader = XmlReader.Create(gzsHeader);
                XmlSerializer xsUpdate3 = new XmlSerializer(typeof(DataSet));
                try
                {
                    dataset = (DataSet)xsUpdate3.Deserialize(xmlrHeader);
                    ThisDone = true;
                }
                catch (Exception exReadCode)
                {
                    MessageBox.Show(exReadCode.Message + " " + exReadCode.InnerException.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            catch (Exception exReadCode)
            {
                MessageBox.Show(exReadCode.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            // Same outermost-first cleanup as in GetInputFileHeader.
            if (xmlrHeader != null)
            {
                xmlrHeader.Close();
                gzsHeader = null;
                csHeader = null;
                msHeader = null;
            }
            if (gzsHeader != null)
            {
                gzsHeader.Close();
                csHeader = null;
                msHeader = null;
            }
            if (csHeader != null)
            {
                csHeader.Close();
                msHeader = null;
            }
            if (msHeader != null)
            {
                msHeader.Close();
            }
            return ThisDone;
        }

        /// <summary>
        /// Replaces empty collections with null throughout the project so they are left out of the
        /// XML when saved. The change is made in place, so the live project holds nulls afterwards.
        /// Errors are shown and stop the walk part way.
        /// </summary>
        public static void RemoveEmptyArrays(ProjectDistinct pdTidy)
        {
            try
            {
                foreach (Entry entryThis in pdTidy.Pdp.Entries)
                {
                    // An empty group collection becomes null; a collection that has items is left
                    // alone.
                    if (entryThis.EntryGroupCollection != null)
                    {
                        if (entryThis.EntryGroupCollection.Count == 0)
                        {
                            entryThis.EntryGroupCollection = null;
                        }
                    }
                    if (entryThis.IsQuestionOrVariable)
                    {
                        QueVarEntry qvThis = (QueVarEntry)entryThis;
                        // Response lists are nulled only for entries whose responses do not come
                        // from a list; a list-based entry keeps even an empty list.
                        if (!qvThis.HasResponseFromList)
                        {
                            if (qvThis.ResponseList != null)
                            {
                                if (qvThis.ResponseList.Count == 0)
                                {
                                    qvThis.ResponseList = null;
                                }
                            }
                        }
                        if (entryThis.EntryType == EntryTypes.Question)
                        {
                            // Questions also drop an empty additional-text list of their own and
                            // of each response.
                            QuestionEntry quThis = (QuestionEntry)qvThis;
                            if (quThis.AdditionalTextList != null)
                            {
                                if (quThis.AdditionalTextList.Count == 0)
                                {
                                    quThis.AdditionalTextList = null;
                                }
                            }
                            // Responses are visited only when the question has at least one.
                            if (quThis.HasOnePlusResponses)
                            {
                                foreach (QuestionResponse qrResponse in quThis.ResponseList)
                                {
                                    if (qrResponse.AdditionalTextList != null)
                                    {
                                        if (qrResponse.AdditionalTextList.Count == 0)
                                        {
                                            qrResponse.AdditionalTextList = null;
                                        }
                                    }
                                }
                            }
                        }    
                    }
                }
            }
            catch (Exception exProg)
            {
                MessageBox.Show(exProg.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Returns a copy of strDate with two pairs of characters swapped; positions come from the
        /// EntryConstants tables, and the input string is left unchanged. The character at Which
        /// gives a group index, and the character at that index gives an offset added to each
        /// position. A character missing from StrHexUpChars gives -1 and leads to an index error.
        /// </summary>
        public static string CheckDate(string strDate, int Which)                                
        {
            string strReturn;
            // ToCharArray makes a copy, so the swaps do not touch the caller's string.
            char[] charDate = strDate.ToCharArray();
            int iIndex = EntryConstants.StrHexUpChars.IndexOf(charDate[Which]);
            int i2 = EntryConstants.StrHexUpChars.IndexOf(charDate[iIndex]);
            // Tables are read in groups of four; if the character at Which is found at position 3,
            // the group starts at table index 12.
            iIndex *= 4;
            char chC = charDate[EntryConstants.CheckYear[iIndex + 1] + i2];
            // First swap: the characters at CheckYear[g+1]+i2 and CheckYear[g+3]+i2 exchange
            // places, completed at the last assignment.
            charDate[EntryConstants.CheckYear[iIndex + 1] + i2] = charDate[EntryConstants.CheckYear[iIndex + 3] + i2];
            char chL = charDate[EntryConstants.CheckCL[iIndex + 2] + i2];
            // Second swap: CheckCL[g+2]+i2 exchanges with the mirrored position 15 minus
            // CheckCL[g], plus i2.
            charDate[EntryConstants.CheckCL[iIndex + 2] + i2] = charDate[15 - EntryConstants.CheckCL[iIndex] + i2];
            charDate[15 - EntryConstants.CheckCL[iIndex] + i2] = chL;
            charDate[EntryConstants.CheckYear[iIndex + 3] + i2] = chC;
            strReturn = new string(charDate);
            return strReturn;
        }

        /// <summary>
        /// Changes BytesDate in place with three swaps at positions taken from the EntryConstants
        /// tables, with no offset added. Which chooses a half-byte: byte Which/2, low half for even
        /// Which and high half for odd Which.
        /// </summary>
        public static void CheckDate(byte[] BytesDate, int Which)                                  
        {
            int iIndex = Which / 2;
            byte i1;
            if (Which % 2 == 0)
            {
                // Even Which takes the low four bits; e.g. Which 2 reads byte 1, and 0x5A gives
                // 10.
                i1 = (byte)(BytesDate[iIndex] % 16);
            }
            else
            {
                // Odd Which takes the high four bits; e.g. Which 3 with byte 0x5A gives 5.
                i1 = (byte)(BytesDate[iIndex] / 16);
            }
            // The group start is at most 15 * 4 = 60, which still fits in a byte.
            i1 *= 4;
            byte chC = BytesDate[EntryConstants.CheckYear[i1 + 3]];
            // The three swaps are CheckYear[g+3] with CheckYear[g+1], CheckCL[g] with 15 minus
            // CheckCL[g+2], and CheckYear[g] with CheckYear[g+2]; the saved bytes are written back
            // at the end.
            BytesDate[EntryConstants.CheckYear[i1 + 3]] = BytesDate[EntryConstants.CheckYear[i1 + 1]];
            byte chL = BytesDate[EntryConstants.CheckCL[i1]];
            BytesDate[EntryConstants.CheckCL[i1]] = BytesDate[15 - EntryConstants.CheckCL[i1 + 2]];
            byte chD = BytesDate[EntryConstants.CheckYear[i1]];
            BytesDate[EntryConstants.CheckYear[i1]] = BytesDate[EntryConstants.CheckYear[i1 + 2]];
            BytesDate[15 - EntryConstants.CheckCL[i1 + 2]] = chL;
            BytesDate[EntryConstants.CheckYear[i1 + 1]] = chC;
            BytesDate[EntryConstants.CheckYear[i1 + 2]] = chD;
        }

        /// <summary>
        /// Releases one use of a data file. Viewers just decrement HowManyViewing; updaters
        /// decrement HowManyUpdating and close the files behind the data block. SPSS,
        /// closed-or-random and Excel sources close any verbatim file and then the first raw file
        /// if it is locked; CSV sources close their file only if it is locked.
        /// </summary>
        public static void StopUsingFile(DataFileData dfd, bool ifUpdating)
        {
            if (ifUpdating)
            {
                // With no data block, an updating call changes nothing, not even the counter.
                if (dfd.drb != null)
                {
                    // The counter goes down even when one of the early returns below is taken.
                    dfd.HowManyUpdating--;
                    if (dfd.Idft == InputDataFileType.SpssSav || dfd.Idft == InputDataFileType.ClosedOrRandom || dfd.Idft == InputDataFileType.ExcelXlsx) 
                    {
                        // No raw-file details means there is nothing to close, and the verbatim
                        // file is left open as well.
                        if (dfd.drb.RawDataDetails == null)
                        {
                            return;
                        }
                        if (dfd.drb.UsingVerbatimFile)
                        {
                            if (dfd.drb.sfdVerbatim != null)
                            {
                                // The verbatim file is closed before the raw file is examined.
                                dfd.drb.sfdVerbatim.CloseAll();
                            }
                        }
                        // Only the first raw file is checked and closed here.
                        RawFileDetails rfdFirst = dfd.drb.RawDataDetails.FirstRawFile();
                        if (rfdFirst == null)
                        {
                            return;
                        }
                        if (rfdFirst.HasBeenLocked)
                        {
                            rfdFirst.CloseAll();
                        }
                    }
                    else if (dfd.Idft == InputDataFileType.CSV)
                    {
                        if (dfd.drb.sfd == null)
                        {
                            return;
                        }
                        // The CSV file is closed only while it holds its lock.
                        if (dfd.drb.sfd.HasBeenLocked)
                        {
                            dfd.drb.sfd.CloseAll();
                        }
                    }
                }
            }
            else
            {
                // Viewing uses a separate counter and closes nothing.
                dfd.HowManyViewing--;
            }
        }
    }
}
