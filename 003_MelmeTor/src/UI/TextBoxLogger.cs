/*
 * A StringWriter that copies each string written through Write or WriteLine to a TextBox and, when
 * a file name is given, appends it to that file. Each piece of text is handed to an Infrastructure
 * queue that holds the TextBox's dispatcher and UpdateTextBox as its callback, and UpdateTextBox
 * appends one dequeued piece and scrolls to the end. The base StringWriter also keeps its own copy
 * of everything written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Threading;

namespace MelmeTor.UI
{
  public partial class TextBoxLogger : StringWriter
  {
    private readonly TextBox myTextBox;
    private readonly Infrastructure myInfrastructure;
    private readonly StreamWriter myWriter;

    public TextBoxLogger(TextBox textbox, string fileName)
    {
      myTextBox = textbox;
      myInfrastructure = new Infrastructure(textbox.Dispatcher, UpdateTextBox);
      if (!string.IsNullOrEmpty(fileName))
      {
        // Opens the file for appending with FileShare.ReadWrite, so other readers and writers can
        // open the log while it is in use.
        myWriter = new StreamWriter(File.Open(fileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
      }
    }

    public override void WriteLine(string value)
    {
      // The text and the line break are queued as two separate pieces, so each one reaches the
      // TextBox and the file on its own.
      WriteInternal(value);
      WriteInternal(Environment.NewLine);
      base.WriteLine(value);
    }

    public override void Write(string value)
    {
      WriteInternal(value);
      base.Write(value);
    }

    private void WriteInternal(object value)
    {
      myInfrastructure.Enqueue(Convert.ToString(value));
      if (myWriter != null)
      {
        // The lock serialises file writes coming from several threads, and flushing after each
        // piece puts it on disk at once.
        lock (myWriter)
        {
          myWriter.Write(value);
          myWriter.Flush();
        }
      }
    }

    private void UpdateTextBox()
    {
      string text = myInfrastructure.Dequeue();
      // A dequeued null or empty string leaves the TextBox unchanged.
      if (!string.IsNullOrEmpty(text))
      {
        myTextBox.AppendText(text);
        myTextBox.ScrollToEnd();
      }
    }

    private sealed partial class Infrastructure
    {
      private readonly Dispatcher myDispatcher;
      private readonly Action myDelegate;
      private readonly Queue<string> myMessageQueue = new Queue<string>();

      public Infrastructure(Dispatcher dispatcher, Action action)
      {
        myDispatcher = dispatcher;
        myDelegate = action;
      }
    }
  }
}
