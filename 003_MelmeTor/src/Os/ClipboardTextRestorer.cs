using System;
using System.Windows.Forms;

namespace MelmeTor.Os
{
    /// <summary>
    /// Keeps the text that is on the clipboard when this is made and puts it back on Dispose, so
    /// that copy and paste steps in between leave the user's text on the clipboard. Clipboard
    /// failures are ignored: restoring is best effort.
    /// </summary>
    public class ClipboardTextRestorer : IDisposable
    {
        private string text;

        public ClipboardTextRestorer()
        {
            try
            {
                if (Clipboard.ContainsText())
                    text = Clipboard.GetText();
            }
            catch (Exception)
            {
                text = null;
            }
        }

        public void Dispose()
        {
            if (text == null)
                return;
            try
            {
                Clipboard.SetText(text);
            }
            catch (Exception)
            {
            }
            text = null;
        }
    }
}
