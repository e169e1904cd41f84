/*
 * Supplies caption texts for node commands. The seven command captions each build a new
 * LocalizedText from a fixed numeric key on every call. Default and Preset return the plain string
 * for their key without wrapping it.
 */
using MelmeTor.Application.Localization;
using MelmeTor;

namespace CalvaTia.Common.Nodes
{
    public static class CommandCaptions
    {
        public static LocalizedText Fix()
        {
            return new LocalizedText(w.axo(1580178074));
        }

        public static LocalizedText FixAll()
        {
            return new LocalizedText(w.axo(1580178105));
        }

        public static LocalizedText Fixed()
        {
            return new LocalizedText(w.axo(1580178139));
        }

        public static LocalizedText Undo()
        {
            return new LocalizedText(w.axo(1580177924));
        }

        public static LocalizedText TakeThis()
        {
            return new LocalizedText(w.axo(1580177956));
        }

        public static LocalizedText Hide()
        {
            return new LocalizedText(w.axo(1580177984));
        }

        public static LocalizedText HideAll()
        {
            return new LocalizedText(w.axo(1580178016));
        }

        /// <summary>
        /// Returns a plain string rather than a LocalizedText, unlike the command captions above.
        /// </summary>
        public static string Default()
        {
            return w.axo(1580178307);
        }

        public static string Preset()
        {
            return w.axo(1580178323);
        }
    }
}
