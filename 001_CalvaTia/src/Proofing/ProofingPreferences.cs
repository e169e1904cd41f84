namespace CalvaTia.Proofing
{
    /// <summary>
    /// Preference keys of the proofing component that configurations set.
    /// </summary>
    public static class ProofingPreferences
    {
        /// <summary>
        /// Whether proofing keeps its focus on the slide in view.
        /// </summary>
        public static readonly string PREFERENCE_FOCUS_CURRENT_SLIDE = "Proofing.FocusCurrentSlide";
    }
}
