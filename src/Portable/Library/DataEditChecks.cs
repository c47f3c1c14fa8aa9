/*
 * Flag set of edit checks on data records, combined bitwise; several names share each value, so
 * any of them tests the same bit.
 */
using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Edit checks applied to data records (flags).
    /// </summary>
    [Flags]
    public enum DataEditChecks
    {
        None = 0,
        none = 0,
        NoChecks = 0,
        Zero = 0,
        Clean = 1,
        Hold = 2,
        Empty = 4,
        NotEmpty = 8,
        ValueOutOfRange = 16,
        NumberRange = 16,
        ResponseOutOfRange = 32,
        Range = 32,
        ResponseInvalid = 64,
        Invalid = 64,
        ResponseFiltered = 128,
        Filtered = 128,
        ResponseSingleOnly = 256,
        SingleOnly = 256,
        ResponseRefused = 512,
        Refused = 512,
        ResponseUnallocated = 1024,
        Unallocated = 1024,
        InvalidateRefused = 2048,
        InvalidateUnallocated = 4096,
        EmptySupplemental = 8192,
        IsWorkOnly = 16384,
        IgnoreEditChecksAll = 32768,
        /// <summary>
        /// PerRun is 0x7FE, the bits from 2 to 1024: Hold through ResponseUnallocated, leaving out
        /// Clean and the higher flags.
        /// </summary>
        PerRun = 0x7FE
    }
}
