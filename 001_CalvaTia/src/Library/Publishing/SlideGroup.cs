namespace CalvaTia.Library.Publishing
{
    using System;
    using System.Linq;
    using CalvaTia.Library.Interfaces;
    using MelmeTor;
    using MelmeTor.Model;

    using PPT = Microsoft.Office.Interop.PowerPoint;

    /// <summary>
    /// Stellt eine Gruppe von zusammengehörigen Folien dar, die zusammen gerendert oder in eine andere Präsentation verschoben/kopiert werden sollen.
    /// </summary>
    /// <para>
    /// Die Slide Group wird wesentlich anhand des <see cref="IExportJobBuilder"/> gebildet, der bei der Erstellung der einzelnen <see cref="PPT.Slide"/>s mitgenutzt wird (im key gespeichert).
    /// </para>
    public class SlideGroup : Grouping<object, PPT.Slide>, IEquatable<Grouping<object, PPT.Slide>>
    {
        #region ctors

        /// <summary>
        /// Initialisiert eine neue instanz der <see cref="SlideGroup"/> klasse.
        /// </summary>
        /// <param name="exporter">
        /// Ein Builder, der bei der Erstellung einer Slide Gruppe mitgenutzt wird.
        /// </param>
        /// <param name="slides">
        /// Eine optionale Menge von Folien, die die Gruppe enthalten soll.
        /// </param>
        public SlideGroup(IExportJobBuilder exporter, params PPT.Slide[] slides)
            : base(exporter, slides)
        {
        }

        /// <summary>
        /// Initialisiert eine neue instanz der <see cref="SlideGroup"/> klasse, ohne ein Builderobjekt zu übergeben.
        /// </summary>
        /// <param name="slides">
        /// Eine optionale Menge von Folien, die die Gruppe enthalten soll.
        /// </param>
        public SlideGroup(params PPT.Slide[] slides)
            : this(null, slides)
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// Bestimmt, ob das angegebene <see cref="T:System.Object" /> gleich der aktuellen Instanz ist.
        /// </summary>
        /// <returns>
        /// true, wenn das angegebene <see cref="T:System.Object" /> gleich der aktuellen Instanz ist, andernfalls false.
        /// </returns>
        /// <param name="obj">
        /// Das <see cref="T:System.Object" />, das mit der aktuellen Instanz verglichen werden soll.
        /// </param>
        public override bool Equals(object obj)
        {
            // Any object that is not a grouping of slides becomes null in the cast, so the typed
            // overload returns false for it.
            return Equals(obj as Grouping<object, PPT.Slide>);
        }

        /// <summary>
        /// Bestimmt, ob das angegebene Objekt gleich der aktuellen Instanz ist.
        /// </summary>
        /// <returns>
        /// true, wenn das angegebene <see cref="T:System.Object" /> gleich der aktuellen Instanz ist, andernfalls false.
        /// </returns>
        /// <param name="other">
        /// Das <see cref="T:System.Object" />, das mit der aktuellen Instanz verglichen werden soll.
        /// </param>
        public bool Equals(Grouping<object, PPT.Slide> other)
        {
            // Equal means the same key (the builder, possibly null) and the same slides in the
            // same order, compared as arrays.
            return Utils.IsNotNull(other)
                   && Utils.AreEqual(Key, other.Key)
                   && Utils.AreEqual(this.ToArray(), other.ToArray());
        }

        /// <summary>
        /// Fungiert als die standardhashfunktion.
        /// </summary>
        /// <returns>
        /// Ein hashcode des aktuellen <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash is left to the base grouping, so two groups that are equal here may still
            // hash differently if the base does not hash key and slides; keep that in mind when
            // using groups as dictionary keys.
            return base.GetHashCode();
        }

        #endregion
    }
}
