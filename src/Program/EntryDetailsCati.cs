/*
 * Plain mutable container for one set of details: four Entry references with their column numbers,
 * two ten-slot column arrays, question counters, a flag and two strings, all set by calling code
 * without checks.
 */
using System;
using System.Collections.Generic;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    //------------------------------------------------------------------------------------
    // Class		: EntryDetailsCati
    //
    // Project		: Class wrapper for 'EntryDetailsCati'
    //------------------------------------------------------------------------------------
    public class EntryDetailsCati
    {
        public Entry EntryZZZSST { get; set; }
        public Entry EntryZZZEND { get; set; }
        public Entry EntryZZZLQN { get; set; }
        public Entry EntryZZZSR0 { get; set; }    //SR0_SUMMARY
        public bool HasZZZLR;
        public List<Int32> RealNumbers { get; set; }
        public int ColZZZSST { get; set; }
        public int ColZZZEND { get; set; }
        public int ColZZZLQN { get; set; }
        public int[] ColZZZSR { get; set; }
        public int[] ColZZZLR { get; set; }
        public int QuestionsStart { get; set; }
        public int QuestionsReal { get; set; }
        public string StrContacted { get; set; }
        public string StrFailed { get; set; }

        /// <summary>
        /// Only the two column arrays are allocated here, ten zeroed slots each (indices 0 to 9);
        /// the Entry properties, RealNumbers and the strings stay null until assigned.
        /// </summary>
        public EntryDetailsCati()
        {
            ColZZZSR = new int[10];
            ColZZZLR = new int[10];
        }
    }
}
