namespace MelmeTor.Application.Limitations
{
    public partial class LimitationControl
    {
        /// <summary>
        /// The feature bits the current serial unlocks, without its flag bits.
        /// </summary>
        public uint CurrentLimitationsFeatureSet
        {
            get { return UnlockedFeatureSet() & ~MelmeTor.Application.Limitations.Serial.FLAGS_MASK; }
        }

        /// <summary>
        /// True while a trial check runs and reports the trial used up.
        /// </summary>
        public bool IsOutOfChecks()
        {
            return TrialCheck.Value != null && TrialCheck.Value.IsExpired();
        }
    }
}
