/*
 * Collects session entries, each holding two DateTime values and two strings, in a list type that
 * has only a parameterless constructor.
 */
using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Program
{
    public class InputCombineSessionList : List<InputCombineSession>
    {
        public InputCombineSessionList()
        {
        } // InputCombineSessionList()
    } // InputCombineSessionList

    public class InputCombineSession
    {
        public DateTime ZZZDTS;
        public DateTime ZZZTMS;
        public string ZZZUNS;
        public string ZZZCNS;
    } // InputCombineSession

} // VeldaTro.Britenix.Program
