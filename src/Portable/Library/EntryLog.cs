using System;
using System.Collections.Generic;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// A log of faults, warnings and information about entries, files and lines, shown to the user
    /// in FormLog or WpfLog. Title says what was done (e.g. INF_Log_Load) and Detail where (a file).
    /// </summary>
    public class EntryLog
    {
        public string Title { get; private set; }
        public string Detail { get; private set; }

        /// <summary>One text per item, in the order added.</summary>
        public List<string> Lines { get; } = new List<string>();

        public int ErrorsCount { get; private set; }

        public bool HasContents => Lines.Count > 0;

        public bool HasErrors => ErrorsCount > 0;

        public EntryLog()
            : this(null, null)
        {
        }

        public EntryLog(string title, string fileName = null)
        {
            StartNewLog(title, fileName);
        }

        /// <summary>Empties the log and gives it a new title and detail.</summary>
        public void StartNewLog(string title, string detail)
        {
            Title = title ?? "";
            Detail = detail ?? "";
            Lines.Clear();
            ErrorsCount = 0;
        }

        public void AddFault(string name, string message = null, object detail = null)
        {
            Add("Error", 0, name, null, message, detail);
            ErrorsCount++;
        }

        public void AddFault(int line, string name, string content, string message, object detail = null)
        {
            Add("Error", line, name, content, message, detail);
            ErrorsCount++;
        }

        public void AddWarning(string name, string message)
        {
            Add("Warning", 0, name, null, message, null);
        }

        public void AddWarning(int line, string name, string content, string message)
        {
            Add("Warning", line, name, content, message, null);
        }

        public void AddInformation(string name, string message)
        {
            Add("Information", 0, name, null, message, null);
        }

        public void AddInformation(int line, string name, string content, string message)
        {
            Add("Information", line, name, content, message, null);
        }

        // e.g. "Error: line 12: After Q3: Line ignored [Q4 T bad] (Input string was not in a correct format.)"
        private void Add(string kind, int line, string name, string content, string message, object detail)
        {
            List<string> parts = new List<string>();
            if (line > 0)
                parts.Add("line " + line);
            if (!string.IsNullOrEmpty(name))
                parts.Add(name);
            if (!string.IsNullOrEmpty(message))
                parts.Add(message);
            StringBuilder sb = new StringBuilder(kind).Append(": ").Append(string.Join(": ", parts));
            if (!string.IsNullOrEmpty(content))
                sb.Append(" [").Append(content).Append(']');
            string strDetail = detail is Exception ex ? ex.Message : detail?.ToString();
            if (!string.IsNullOrEmpty(strDetail))
                sb.Append(" (").Append(strDetail).Append(')');
            Lines.Add(sb.ToString());
        }

        public override string ToString()
        {
            return string.Join(Environment.NewLine, Lines);
        }
    }
}
