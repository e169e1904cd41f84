namespace CalvaTia.Common.Models
{
    public enum ShapeFeatures
    {
        /// <summary>
        /// Zero, so Basic is the state with no optional feature bits set.
        /// </summary>
        Basic       = 0,
        Layout      = 1 << 0,
        Formatting  = 1 << 1,
        TextBasic   = 1 << 2,
        TextFull    = 1 << 3,
        Tags        = 1 << 4,
        Children    = 1 << 5,
        Special     = 1 << 6,
        /// <summary>
        /// What the colour commands read: fill and outline (Formatting) and the text's font colour, from
        /// the font formats that only TextFull loads.
        /// </summary>
        Color       = Formatting | TextBasic | TextFull,
        /// <summary>
        /// Equals 127, which sets all seven bits from Layout to Special. A new feature bit needs
        /// this shift raised by one.
        /// </summary>
        All         = (1 << 7) - 1
    }
}
