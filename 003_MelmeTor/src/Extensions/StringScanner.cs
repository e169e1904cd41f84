/*
 * Walks a string one character at a time from a given offset: Inc returns the current character
 * and advances, Peek(n) reads n characters ahead without moving, and both return EOF past the end.
 */
using System;

namespace MelmeTor.Extensions
{
    public class StringScanner
    {
        private string m_text;
        private int m_start;
        private int m_offset;

        public StringScanner(String text, int offset)
        {
            m_text = text;
            m_start = offset;
            m_offset = offset;
        }

        public static readonly char EOF = (char)0x1A;

        public char Inc()
        {
            var c = EOF;

            if (m_offset < m_text.Length)
            {
                c = m_text[m_offset];
            }
            if (m_offset <= m_text.Length)
            {
                m_offset++;
            }
            return c;
        }

        public char Peek(int future)
        {
            var c = EOF;

            var offset = m_offset + future;
            if (offset < m_text.Length)
            {
                c = m_text[offset];
            }
            return c;
        }

        public int Length
        {
            // After n Inc calls inside the text this is n - 1, e.g. start 4 and three calls give
            // 2; Inc stops advancing one past the end.
            get { return m_offset - m_start - 1; }
        }
    }
}
