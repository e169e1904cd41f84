namespace MelmeTor.Application.Limitations
{
    /// <summary>
    /// Licence state as the version 3 licence service names it under
    /// LicenseService3Consts.KEY_LICENSE_STATE; Unknown until a response arrives.
    /// </summary>
    public enum LicenseState2
    {
        Unknown = 0,
        UNLOCKED = 1,
        TRIAL = 2,
        EXPIRED = 3,
        ACTIVE_BUT_UNREGISTERED = 4,
    }
}
