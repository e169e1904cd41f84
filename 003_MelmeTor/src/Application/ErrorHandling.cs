namespace MelmeTor.Application
{
    /// <summary>
    /// What a failing step of the BootstrapLoader sequence does to the steps after it.
    /// </summary>
    public enum ErrorHandling
    {
        /// <summary>The failure stops the sequence.</summary>
        Throw,
        /// <summary>The failure is logged and the sequence goes on.</summary>
        Continue,
        /// <summary>The step runs even after an earlier step has failed.</summary>
        MustAlwaysRun,
    }
}
