/*
 * Declares working-state and record types used with script lines, plus enums for progress, command
 * results and parsing choices. RTDetails groups the working state in public, mutable fields;
 * QPSCLLN holds one line's text and counts; QPSCLIJ and QPSCLTI are small value holders. None of
 * these types has methods, so whatever code holds an RTDetails instance must keep its counters and
 * buffers consistent.
 */
using VeldaTro.Britenix.Portable.Library;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace VeldaTro.Britenix.CL
{
    /// <summary>
    /// Only cbSetupLines, NextCharBuffer, sbTempOutput and CurrentLine get initial values. cllnAll,
    /// szReservedList, LocalFiArray, ppwStartLine and szLastFew stay null until assigned, and every
    /// other number and char starts at zero.
    /// </summary>
    public class RTDetails
    {
        public const int CLPPMAXCHUNK = 3000;
        public List<QPSCLLN> cllnAll;
        public PPScriptProgress ppwStartLine;
        public FormatInfo[] LocalFiArray { get; set; }
        public int nLineFirstPos;
        public int nLineLastPos;
        public int icx;
        public int nSequencePos;
        public int ncic;
        public int igo;
        public int nc1;
        public int rtsuln;
        public int ns1;
        public int nLastFew;
        public int CharBufferIndex;

        public char CharCPC { get; set; }
        public List<string> szReservedList;

        /// <summary>
        /// A fixed array of 6002 chars is allocated with every instance, whether or not it is used.
        /// </summary>
        public char[] cbSetupLines = new char[6002];
        public char iffin;
        public char nlic;
        public char txinit;
        public char rtchpos;
        public char rtposdpos;
        public char cSequenceCharReal;
        public char cSequenceCharUpper;
        public char ich;
        public char nextch;
        public char cThisCharReal;

        public List<char> NextCharBuffer = new List<char>();
        public StringBuilder sbTempOutput = new StringBuilder();
        /// <summary>
        /// CurrentLine starts at 1, while CurrentPosition starts at 0.
        /// </summary>
        public int CurrentLine = 1;
        public int CurrentPosition;
        public string szLastFew;
    }
    public class QPSCLLN
    {
        public PPScriptProgress ppwStartLine;
        public int nCharsInLine;
        public int nStartAtChar;
        public int nHasContents;
        public string szLine;
    }

    public class QPSCLIJ
    {
        public long lCodeAddress;
        public long lWhichDest;
    }
    public class QPSCLTI
    {
        public int i4CellSize;
        public int nTablePart;    //how many (16-Bit) chars make up name of tabs
        public int nTablePartUW;
    }


    /// <summary>
    /// The first member of each enum here has the value 0, so a field of these types that is never
    /// assigned reads as that member, such as Running here or Unknown below.
    /// </summary>
    public enum CLProgress
    {
        Running,
        Finished,
        Failed,
        Aborted
    }


    public enum PPAskType
    {
        Unknown,
        Value,
        Single,
        Multi
    }

    public enum PPCaseSetting
    {
        Unchanged,
        ToLower,
        ToUpper
    }

    public enum PPCommandResult
    {
        CarryOn,
        LeavePP,
        CheckAndLeave
    }
    public enum PPFileType
    {
        Script,
        DB,
        CSV
    }

    public enum PPFunction
    {
        Unknown,
        Items,
        Rows,
        Cols,
        StartInfo
    }

    public enum PPIndexType
    {
        Unknown,
        Normal,
        DataSet,
        FileDB,
        LoopDB,
        NameSB,
        ParameterSB
    }

    public enum PPLoopType
    {
        Unknown,
        Do,
        For,
        DB
    }

    /// <summary>
    /// The default value is No, which is 0.
    /// </summary>
    public enum PPToDo
    {
        No,
        ToDo,
        Done
    }

    public enum PPArithOp
    {
        None,
        IsMinus,
        Add,
        Subtract,
        Multiply,
        Divide
    }
    public enum RtchOp
    {
        MoveOn,
        MoveOnIgnore,
        StartScan,
        Scan,
        StringFound,
        StringNotFound
    }
}
