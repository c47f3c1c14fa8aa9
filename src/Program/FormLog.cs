/*
 * Builds its controls in code and shows an EntryLog's title, detail and lines, optionally with a
 * Yes/No question.
 */
using System.Drawing;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Shows the lines of an EntryLog. With a question it asks it and returns OK (Yes) or Cancel
    /// (No) from ShowDialog; without one it only has a Close button.
    /// </summary>
    public class FormLog : Form
    {
        private ListBox listBoxLog;
        private Label labelDetail;
        private Label labelQuestion;
        private Button buttonOK;
        private Button buttonCancel;

        public FormLog(Form owner, EntryLog log)
            : this(owner, log, null)
        {
        }

        public FormLog(Form owner, EntryLog log, string question)
        {
            // The question decides the buttons before any text is filled in; an empty question
            // counts as none.
            InitializeComponent(!string.IsNullOrEmpty(question));
            Text = string.IsNullOrEmpty(log.Title) ? AllTexts.INF_Banner_Information : log.Title;
            labelDetail.Text = log.Detail;
            labelQuestion.Text = question ?? "";
            listBoxLog.Items.AddRange(log.Lines.ToArray());
            // Without an owner the form keeps the CenterScreen position set in
            // InitializeComponent.
            if (owner != null)
            {
                StartPosition = FormStartPosition.CenterParent;
                Icon = owner.Icon;
            }
        }

        /// <summary>
        /// When asking, both buttons carry their DialogResult; otherwise only one Close button is
        /// shown, and it serves as both Accept and Cancel.
        /// </summary>
        private void InitializeComponent(bool asking)
        {
            listBoxLog = new ListBox();
            labelDetail = new Label();
            labelQuestion = new Label();
            buttonOK = new Button();
            buttonCancel = new Button();
            SuspendLayout();

            labelDetail.Dock = DockStyle.Top;
            labelDetail.AutoEllipsis = true;
            labelDetail.Height = 22;
            labelDetail.TextAlign = ContentAlignment.MiddleLeft;

            listBoxLog.Dock = DockStyle.Fill;
            listBoxLog.HorizontalScrollbar = true;
            listBoxLog.IntegralHeight = false;
            listBoxLog.SelectionMode = SelectionMode.MultiExtended;

            Panel panelButtons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            labelQuestion.SetBounds(8, 4, 420, 32);
            labelQuestion.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            labelQuestion.TextAlign = ContentAlignment.MiddleLeft;
            buttonOK.SetBounds(444, 8, 80, 26);
            buttonCancel.SetBounds(530, 8, 80, 26);
            buttonOK.Anchor = buttonCancel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            buttonOK.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;
            if (asking)
            {
                buttonOK.Text = "&Yes";
                buttonCancel.Text = "&No";
                panelButtons.Controls.Add(buttonCancel);
                AcceptButton = buttonOK;
                CancelButton = buttonCancel;
            }
            else
            {
                buttonOK.Text = "&Close";
                buttonOK.Left = 530;
                buttonOK.Click += (s, e) => Close();
                AcceptButton = buttonOK;
                CancelButton = buttonOK;
            }
            panelButtons.Controls.Add(buttonOK);
            panelButtons.Controls.Add(labelQuestion);

            ClientSize = new Size(620, 360);
            MinimumSize = new Size(320, 200);
            ShowInTaskbar = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(listBoxLog);
            Controls.Add(labelDetail);
            Controls.Add(panelButtons);
            ResumeLayout(false);
        }
    }
}
