/*
 * Pairs a Session number with a ZZZSEQ number, and its comparer treats two pairs as one key when
 * both numbers match, as in a HashSet or Dictionary.
 */
using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Program
{
    public class InputCombineRecord
    {
        public Int32 Session;
        public Int32 ZZZSEQ;

        public InputCombineRecord(Int32 SessionNew, Int32 ZZZSEQNew)
        {
            Session = SessionNew;
            ZZZSEQ = ZZZSEQNew;
        } // InputCombineRecord()
    } // InputCombineRecord

    class InputCombineRecordEqualityComparer : IEqualityComparer<InputCombineRecord>
    {
        public bool Equals(InputCombineRecord icr1, InputCombineRecord icr2)
        {
            // two things are equal if they have the same Session and ZZZSEQ
            if (icr1.ZZZSEQ == icr2.ZZZSEQ
             && icr1.Session == icr2.Session)
                return true;
            return false;
        } // Equals()

        public int GetHashCode(InputCombineRecord icr)
        {
            // XOR lets swapped pairs collide, e.g. (1,2) and (2,1) both hash to 3, which Equals
            // still tells apart; a null argument throws a NullReferenceException.
            return (icr.ZZZSEQ ^ icr.Session).GetHashCode();
        } // GetHashCode()
    } // InputCombineRecordEqualityComparer
} // VeldaTro.Britenix.Program
