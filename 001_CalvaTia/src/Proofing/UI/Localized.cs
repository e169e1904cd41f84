namespace CalvaTia.Proofing.UI
{
    /// <summary>
    /// Texts of the proofing views; only the entries the code reads.
    /// </summary>
    public static class Localized
    {
        public static class ProofingAndReportingApplication
        {
            public static string ShadedColorsMustBeMultipleOfSchemeColors { get { return "The number of shaded colours must be a multiple of the number of scheme colours."; } }
        }
    }
}
