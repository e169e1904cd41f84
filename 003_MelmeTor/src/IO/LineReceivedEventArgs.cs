/*
 * Event argument carrying one text line, raised for each newly parsed log line.
 */
using System;

namespace MelmeTor.IO
{
    public class LineReceivedEventArgs : EventArgs
    {
        public LineReceivedEventArgs(string line)
        {
            Line = line;
        }

        public string Line { get; set; }
    }
}
