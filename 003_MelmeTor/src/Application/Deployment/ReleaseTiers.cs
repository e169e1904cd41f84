namespace MelmeTor.Application.Deployment
{
    /// <summary>
    /// Maturity of a build, found in the assembly title (AppInfo.ExtractReleaseTier). Lower
    /// numbers are more mature: for the same version number Stable sorts above Beta above Alpha.
    /// </summary>
    public enum ReleaseTiers
    {
        Stable = 0,
        Beta = 1,
        Alpha = 2,
        Unknown = 3,
    }
}
