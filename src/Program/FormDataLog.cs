/*
 * Builds its controls in code and lists each DataLogItem as one line, formatted according to the
 * log's FirstIsRowNum. When items were dropped, it adds a final "... N more" line. The title falls
 * back to a general banner when the log has none, and with an owner the window centres on it and
 * takes its icon.
 */
using System.Drawing;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// Shows the items of a DataLog: record, entry, fault and value, one per line.
    /// </summary>
    public class FormDataLog : Form
    {
        private ListBox listBoxLog;
        private Label labelDetail;
        private Button buttonClose;

        public FormDataLog(Form owner, DataLog log)
        {
            InitializeComponent();
            Text = string.IsNullOrEmpty(log.Title) ? AllTexts.INF_Banner_Information : log.Title;
            labelDetail.Text = log.Detail;
            foreach (DataLogItem item in log.Items)
                listBoxLog.Items.Add(item.ToString(log.FirstIsRowNum));
            if (log.ItemsDropped > 0)
                listBoxLog.Items.Add("... " + log.ItemsDropped + " more");
            if (owner != null)
            {
                StartPosition = FormStartPosition.CenterParent;
                Icon = owner.Icon;
            }
        }

        private void InitializeComponent()
        {
            listBoxLog = new ListBox();
            labelDetail = new Label();
            buttonClose = new Button();
            SuspendLayout();

            labelDetail.Dock = DockStyle.Top;
            labelDetail.AutoEllipsis = true;
            labelDetail.Height = 22;
            labelDetail.TextAlign = ContentAlignment.MiddleLeft;

            listBoxLog.Dock = DockStyle.Fill;
            listBoxLog.HorizontalScrollbar = true;
            listBoxLog.IntegralHeight = false;

            Panel panelButtons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonClose.SetBounds(530, 8, 80, 26);
            buttonClose.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            buttonClose.Text = "&Close";
            buttonClose.Click += (s, e) => Close();
            panelButtons.Controls.Add(buttonClose);
            AcceptButton = buttonClose;
            CancelButton = buttonClose;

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
