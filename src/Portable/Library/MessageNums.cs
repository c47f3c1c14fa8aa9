namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Named message numbers for Companion.CheckValidValue.
    /// </summary>
    public static class MessageNums
    {
        public const int msg3023_SaveButZeroRecords = 3023;
        public const int msg3024_CloseUpdatingNotAllowedIfClosed = 3024;
    }
}
