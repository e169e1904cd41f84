using System;
using System.Windows.Threading;

namespace MelmeTor.UI
{
  public partial class TextBoxLogger
  {
    private sealed partial class Infrastructure
    {
      /// <summary>
      /// Queues the text from any thread and asks the text box's dispatcher to take it; each
      /// queued text gets its own dispatcher call.
      /// </summary>
      public void Enqueue(string text)
      {
        lock (myMessageQueue)
        {
          myMessageQueue.Enqueue(text);
        }
        myDispatcher.BeginInvoke(DispatcherPriority.Background, myDelegate);
      }

      /// <summary>
      /// The oldest queued text, or null when none is left.
      /// </summary>
      public string Dequeue()
      {
        lock (myMessageQueue)
        {
          return myMessageQueue.Count > 0 ? myMessageQueue.Dequeue() : null;
        }
      }
    }
  }
}
