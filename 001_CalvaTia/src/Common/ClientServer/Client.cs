using System;
using System.Linq;
using CalvaTia.Common.Interfaces;
using Microsoft.Office.Core;

namespace CalvaTia.Common.ClientServer
{
    /// <summary>
    /// Answers questions by shape id about the presentation being checked; the check serves its
    /// presentation here before its rules run. Ids are unique within a slide only, so an id counts
    /// as a placeholder when any shape with that id is one.
    /// </summary>
    public static class Client
    {
        private static readonly object sync = new object();
        private static WeakReference<IPresentation> served;

        public static void Serve(IPresentation presentation)
        {
            lock (sync)
            {
                served = presentation == null ? null : new WeakReference<IPresentation>(presentation);
            }
        }

        public static bool IsPlaceholder(int shapeId)
        {
            IPresentation presentation = null;
            lock (sync)
            {
                if (served != null)
                    served.TryGetTarget(out presentation);
            }
            return presentation != null && presentation.AllShapes.Any(s => s.Id == shapeId && s.ShapeType == MsoShapeType.msoPlaceholder);
        }
    }
}
