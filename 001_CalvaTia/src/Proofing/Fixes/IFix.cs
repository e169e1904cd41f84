namespace CalvaTia.Proofing.Fixes
{
    /// <summary>
    /// A repair that a text error offers for itself.
    /// </summary>
    public interface IFix
    {
        void Fix();
    }
}
