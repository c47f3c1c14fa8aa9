/*
 * Builds the export options editor at run time from the public fields of two option objects,
 * eti.etei and eti.ethi, through reflection. Each CheckState, string or int field gets a control
 * whose change handler writes the new value straight back into that field, so the objects are
 * edited in place. Changed then raises ExportTypesChanged for etei fields or ExportHowChanged for
 * ethi fields, passing the same eti.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Shows the export options of eti (which entries, eti.etei; how answers are written,
    /// eti.ethi) as controls made from their fields, and raises an event on each change.
    /// </summary>
    public partial class UserControlExportType : UserControl
    {
        public delegate void InvokeExportTypesChanged(object sender, EventArgsExportType eaet);
        public delegate void InvokeExportHowChanged(object sender, EventArgsExportType eaet);

        public event InvokeExportTypesChanged ExportTypesChanged;
        public event InvokeExportHowChanged ExportHowChanged;

        private Companion mainClass;
        private ProjectDistinct pdMain;
        private ExportTypeInfo eti;

        public UserControlExportType()
        {
            InitializeComponent();
        }

        public void UserControlExportStart(Companion mainClassIn, ProjectDistinct pdMainIn, ExportTypeInfo etiIn)
        {
            mainClass = mainClassIn;
            pdMain = pdMainIn;
            eti = etiIn;
            Font = HandleProjectSettings.GetFontGeneral(mainClass.psMain);
            // eti.showing is held true while the controls are rebuilt, so Changed raises nothing
            // during the rebuild.
            eti.showing = true;
            flowLayoutPanelTypes.SuspendLayout();
            flowLayoutPanelTypes.Controls.Clear();
            AddFields(eti.etei, true);
            AddFields(eti.ethi, false);
            flowLayoutPanelTypes.ResumeLayout();
            eti.showing = false;
        }

        /// <summary>
        /// One control per public field: a three-state box for CheckState, a text box for string
        /// and a number box for int.
        /// </summary>
        private void AddFields(object o, bool isType)
        {
            foreach (FieldInfo fi in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Control c = null;
                // Strips leading prefix letters to make the label: csFilter becomes Filter, and
                // strName becomes trName and then Name.
                string label = fi.Name.TrimStart('c', 's').TrimStart('s', 't', 'r');
                if (fi.FieldType == typeof(CheckState))
                {
                    CheckBox cb = new CheckBox { Text = label, ThreeState = true, AutoSize = true, CheckState = (CheckState)fi.GetValue(o) };
                    // The handler is attached after the starting state is set, so setting it does
                    // not write back; each lambda captures its own fi from the foreach.
                    cb.CheckStateChanged += (s, e) => { fi.SetValue(o, cb.CheckState); Changed(isType); };
                    c = cb;
                }
                else if (fi.FieldType == typeof(string))
                {
                    TextBox tb = new TextBox { Width = 120, Text = (string)fi.GetValue(o) ?? "" };
                    tb.TextChanged += (s, e) => { fi.SetValue(o, tb.Text); Changed(isType); };
                    c = Labelled(label, tb);
                }
                else if (fi.FieldType == typeof(int))
                {
                    // Negative values are shown as 0, but the field changes only when the user
                    // edits the box, so -1 stays -1 until then.
                    NumericUpDown nu = new NumericUpDown { Width = 60, Maximum = 10000, Value = Math.Max(0, (int)fi.GetValue(o)) };
                    nu.ValueChanged += (s, e) => { fi.SetValue(o, (int)nu.Value); Changed(isType); };
                    c = Labelled(label, nu);
                }
                // Fields of any other type get no control and are left untouched.
                if (c != null) flowLayoutPanelTypes.Controls.Add(c);
            }
        }

        private static Control Labelled(string text, Control c)
        {
            // Puts the label beside its box on one line, as a single item of the outer panel.
            FlowLayoutPanel p = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            p.Controls.Add(new Label { Text = text, AutoSize = true });
            p.Controls.Add(c);
            return p;
        }

        private void Changed(bool isType)
        {
            if (eti.showing) return;
            if (isType) ExportTypesChanged?.Invoke(this, new EventArgsExportType(eti));
            else ExportHowChanged?.Invoke(this, new EventArgsExportType(eti));
        }
    }
}
