/*
 * Keeps an Int64 original number with its DataRow and a repeat count starting at zero, plus a
 * comparer ordering entries by OriginalNumber ascending, for sorting or binary search.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace VeldaTro.Britenix.Program
{
    public class InputCombineSerial
    {
        public Int64 OriginalNumber;
        public int Repeats;
        public DataRow dr;

        public InputCombineSerial(Int64 OriginalNumberNew, DataRow drNew)
        {
            OriginalNumber = OriginalNumberNew;
            Repeats = 0;
            dr = drNew;
        } // InputCombineSerial()
    } // InputCombineSerial

    class InputCombineSerialComparer : IComparer<InputCombineSerial>
    {
        #region IComparer<Record Members>
        /// <summary>
        /// Compares instead of subtracting, so Int64 differences cannot overflow the int result: 5
        /// against 3 gives 1, and equal numbers give 0.
        /// </summary>
        public int Compare(InputCombineSerial ics1, InputCombineSerial ics2)
        {
            if (ics1.OriginalNumber > ics2.OriginalNumber)
                return 1;
            else if (ics1.OriginalNumber < ics2.OriginalNumber)
                return -1;
            else    // == 0
                return 0;
        } // Compare()
        #endregion
    } // InputCombineSerialComparer
} // VeldaTro.Britenix.Program
