using CalvaTia.Common.Models;

namespace CalvaTia.Proofing.Rules
{
    /// <summary>
    /// The paragraph-level part of a paragraph run's format: its bullet.
    /// </summary>
    public class ParagraphFormat
    {
        /// <summary>
        /// Made from a paragraph's font format; without a bullet format the paragraph has none.
        /// </summary>
        public ParagraphFormat(FontFormat fontFormat)
        {
            Bullet = fontFormat != null && fontFormat.BulletFormat != null ? fontFormat.BulletFormat : BulletFormat.None();
        }

        public BulletFormat Bullet { get; private set; }
    }
}
