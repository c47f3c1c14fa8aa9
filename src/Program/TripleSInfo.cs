using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Program
{
    public class TripleSInfo
    {
        /// <summary>
        /// Both lists start null rather than empty, so check before iterating.
        /// </summary>
        public List<string> Modes = null;
        public List<string> Langs = null;
        public Boolean ZeroAsReject = false;
    }

}
