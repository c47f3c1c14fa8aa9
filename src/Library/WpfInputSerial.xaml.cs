/*
 * Picks a serial number for a new data record in a modal window. The constructor snapshots the
 * caller's key array and sets an upper serial limit from the project's serial width. It then moves
 * the key to a serial not yet in the record table, with GetNextSerial scanning through
 * IsSerialPresent. keyUse is shared with the caller and changed in place: Add leaves the chosen
 * serial in keyUse[1] and sets recordAddRequested, while Cancel copies the snapshot back.
 * InputStartDetails is the number box's data context.
 */
using System;
using System.ComponentModel;
using System.Windows;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Interaction logic for WpfInputSerial.xaml
    /// </summary>
    public partial class WpfInputSerial : Window
    {
        public bool recordAddRequested = false;
        private ProjectSettings psMain;
        private ProjectDetailsPortable Pdp;
        private DataRecordBlock drb;
        private InputWindowOptions iwo;
        /// <summary>
        /// Element 1 is the serial and must be a boxed long, because every read unboxes it with
        /// (long).
        /// </summary>
        private object[] keyUse;
        private object[] keyUseStart;
        private InputStartDetails isd;
        private long maxSerial;

        public WpfInputSerial()
        {
            InitializeComponent();
        }
        public WpfInputSerial(ProjectSettings psMainIn, ProjectDetailsPortable pdpIn, InputWindowOptions iwoIn,
            DataRecordBlock drbIn, object[] keyUseIn) : this()
        {
            psMain = psMainIn;
            Pdp = pdpIn;
            drb = drbIn;
            keyUse = keyUseIn;
            iwo = iwoIn;
            isd = new InputStartDetails();
            this.numericSerial.DataContext = isd;
            FontFamily = WpfHandleProjectSettings.GetFontFamilyGeneralWpf(psMain);
            FontSize = WpfHandleProjectSettings.GetFontSizeGeneralScaledWpf(psMain);

            // The snapshot has five slots, so CopyTo throws if the caller's key array is longer
            // than five.
            keyUseStart = new object[5];
            keyUse.CopyTo(keyUseStart, 0);

            maxSerial = General.MaxIntegerInData(Pdp.WidthSerial);
            SerialValidation.Max = maxSerial;
            GetNextSerial(keyUse, false);
            long data = (long)keyUse[1];
            isd.strSerial = data.ToString();
        }

        private void Help_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs rea)
        {
            Pdp.DoHelpCall("input_serial");
            rea.Handled = true;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            keyUseStart.CopyTo(keyUse, 0);
            DialogResult = false;
            Close();
        }
        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            // A serial of zero is not accepted. Instead the search restarts from 1, the first free
            // serial is shown, and the window stays open.
            keyUse[1] = isd.SerialNumber;
            if ((long)keyUse[1] == 0)
            {
                GetNextSerial(keyUse, true);
                isd.strSerial = ((long)keyUse[1]).ToString();
                return;
            }

            if (IsSerialPresent(keyUse))
            {
                MessageBox.Show(AllTexts.ERR_Serial_Duplicate, AllTexts.INF_Banner_Request, MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return;
            }

            recordAddRequested = true;
            DialogResult = true;
            Close();
        }
        private void buttonShowNext_Click(object sender, RoutedEventArgs e)
        {
            GetNextSerial(keyUse, true);
            numericSerial.Text = keyUse[1].ToString();
        }

        /// <summary>
        /// Looks up the table's primary key for this serial under both values of the third key
        /// part. Example: serial 42 with file number F tests (F, 42, 0) and then (F, 42, 1). A
        /// missing or empty table counts as not present. Errors from Contains, such as a table
        /// without a primary key, are shown and also count as not present.
        /// </summary>
        private bool IsSerialPresent(object[] KeyTry)
        {
            int LEN = 3;
            if ((drb == null) || (drb.DataTable == null) ||
                (drb.DataTable.Rows == null) || (drb.DataTable.Rows.Count == 0))
            {
                return false;
            }
            try
            {
                object[] k = new object[LEN];
                for (int i = 0; i < LEN; i++)
                {
                    k[i] = KeyTry[i];
                }
                k[0] = drb.FileNumber;
                k[2] = 0;
                if (drb.DataTable.Rows.Contains(k))
                {
                    return true;
                }
                k[2] = 1;
                if (drb.DataTable.Rows.Contains(k))
                {
                    return true;
                }
            }
            catch (Exception excep)
            {
                MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }

        /// <summary>
        /// Moves KeyNext[1] to a serial not in the table. With requested it first steps one past
        /// the current value; without it a free current serial is kept. Values wrap from maxSerial
        /// to 1 once. Reaching maxSerial again shows the none-free message and leaves the serial at
        /// maxSerial. Example: with max 999 and 999 taken, a request from 998 wraps and scans on
        /// from 1.
        /// </summary>
        private void GetNextSerial(object[] KeyNext, bool requested)
        {
            try
            {
                bool LoopedOnce = false;

                if (requested)
                {
                    if ((long)KeyNext[1] >= maxSerial)
                    {
                        LoopedOnce = true;
                        // 0L rather than 0, so the boxed value stays a long for the later (long)
                        // casts.
                        KeyNext[1] = 0L;
                    }
                    KeyNext[1] = (long)KeyNext[1] + 1;
                }

                while (true)
                {
                    if (IsSerialPresent(KeyNext) == false)
                    {
                        break;
                    }

                    if ((long)KeyNext[1] >= maxSerial)
                    {
                        if (LoopedOnce)
                        {
                            MessageBox.Show(AllTexts.ERR_Serial_NoneFree, AllTexts.INF_Banner_Request,
                                MessageBoxButton.OK, MessageBoxImage.Error);
                            break;
                        }
                        LoopedOnce = true;
                        KeyNext[1] = 0L;
                    }
                    KeyNext[1] = (long)KeyNext[1] + 1;
                }
            }
            catch (Exception excep)
            {
                MessageBox.Show(excep.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }

    public class InputStartDetails : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public long SerialNumber { get; set; }

        /// <summary>
        /// Text form of SerialNumber for binding. Text that does not parse as a long, or that
        /// equals the current value, is ignored and raises no change notice.
        /// </summary>
        public string strSerial
        {
            get
            {
                return SerialNumber.ToString();
            }
            set
            {
                if (Int64.TryParse(value, out long newNum) && (newNum != SerialNumber))
                {
                    SerialNumber = newNum;
                    OnStartPropertyChanged("strSerial");
                }
            }
        }

        protected void OnStartPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
