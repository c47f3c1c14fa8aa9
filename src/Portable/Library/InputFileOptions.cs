namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Options of data input: type, destination, what the input window shows and allows.
    /// </summary>
    public class InputFileOptions
    {
        public DataInputType Dit { get; set; } = DataInputType.Full;
        public DataInputWhereTo Diwt { get; set; } = DataInputWhereTo.NA;
        public InputDataFileType Idft { get; set; } = InputDataFileType.CSV;
        public InputDataFileEncoding Idfe { get; set; } = InputDataFileEncoding.UTF8;
        public string StrInputFileName { get; set; }
        public string StrDataFileName { get; set; }
        public bool IsTestMode { get; set; }
        /// <summary>
        /// The serial bounds start at zero until set.
        /// </summary>
        public long SerialLow { get; set; }
        public long SerialHigh { get; set; }
        public long SerialLowExtra { get; set; }
        public long SerialHighExtra { get; set; }
        public bool OneQuestionOnScreen { get; set; }
        public bool UseEnterKey { get; set; }
        public bool SerialHasFocus { get; set; }
        /// <summary>
        /// Only response text and the entry list start shown, while every change and the input and
        /// test actions start allowed.
        /// </summary>
        public bool ShowResponseText { get; set; } = true;
        public bool ShowEntryList { get; set; } = true;
        public bool ShowHoldFilters { get; set; }
        public bool ShowFilters { get; set; }
        public bool ShowVariables { get; set; }
        public bool ShowZZZ { get; set; }
        public bool ShowResponseKeys { get; set; }
        public bool AllowChangeType { get; set; } = true;
        public bool AllowChangeShowList { get; set; } = true;
        public bool AllowChangeShowFV { get; set; } = true;
        public bool AllowChangeShowZZZ { get; set; } = true;
        public bool AllowChangeResponseKeys { get; set; } = true;
        public bool AllowActionInput { get; set; } = true;
        public bool AllowActionTest { get; set; } = true;
        /// <summary>
        /// Delete and serial change start off and are left alone by SetAllows.
        /// </summary>
        public bool AllowActionDelete { get; set; }
        public bool AllowActionChangeSerial { get; set; }

        public InputFileOptions()
        {
        }

        /// <summary>
        /// Only the input type differs from the defaults above.
        /// </summary>
        public InputFileOptions(DataInputType dit)
        {
            Dit = dit;
        }

        /// <summary>Allows (or stops) every change of type and display in the input window.</summary>
        public void SetAllows(bool allow)
        {
            // AllowActionDelete and AllowActionChangeSerial are not set here and keep their
            // values.
            AllowChangeType = AllowChangeShowList = AllowChangeShowFV = AllowChangeShowZZZ = allow;
            AllowChangeResponseKeys = AllowActionInput = AllowActionTest = allow;
        }
    }
}
