using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Makes the start-up details of an input session.
    /// </summary>
    public static class DataStartup
    {
        /// <summary>
        /// Null takes the name of the user logged on.
        /// </summary>
        public static DataStartupInfo SetStartupInfo(string strUserName)
        {
            return new DataStartupInfo
            {
                StrUserName = string.IsNullOrWhiteSpace(strUserName) ? Environment.UserName : strUserName,
                DtAtStartup = DateTime.Now
            };
        }
    }
}
