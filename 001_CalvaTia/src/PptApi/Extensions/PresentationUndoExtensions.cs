using System.Runtime.CompilerServices;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.PptApi.Extensions
{
    /// <summary>
    /// The caption of the undo step the add-in has open on a presentation. The host offers no call
    /// to name an undo entry, so the caption is kept here, beside the presentation, for as long as
    /// the presentation object lives.
    /// </summary>
    public static class PresentationUndoExtensions
    {
        private static readonly ConditionalWeakTable<Presentation, string> captions = new ConditionalWeakTable<Presentation, string>();

        /// <summary>
        /// A null caption marks the step as closed.
        /// </summary>
        public static void SetUndoText(this Presentation presentation, string caption)
        {
            lock (captions)
            {
                captions.Remove(presentation);
                if (caption != null) captions.Add(presentation, caption);
            }
        }

        /// <summary>
        /// The caption of the open undo step, or null.
        /// </summary>
        public static string UndoText(this Presentation presentation)
        {
            string caption;
            lock (captions)
            {
                return captions.TryGetValue(presentation, out caption) ? caption : null;
            }
        }
    }
}
