namespace MelmeTor.Os.Registry
{
    /// <summary>
    /// The registry hive an IRegAccess call works on. The callers use several names for the two
    /// hives; they share the values. Read is the machine-wide hive that users only read, Write the
    /// user's own.
    /// </summary>
    public enum RegRoot
    {
        HKEY_CURRENT_USER = 0,
        HKEY_LOCAL_MACHINE = 1,

        CurrentUser = HKEY_CURRENT_USER,
        CURRENT_USER = HKEY_CURRENT_USER,
        CurrUser = HKEY_CURRENT_USER,
        Write = HKEY_CURRENT_USER,

        LocalMachine = HKEY_LOCAL_MACHINE,
        LOCAL_MACHINE = HKEY_LOCAL_MACHINE,
        Read = HKEY_LOCAL_MACHINE,
    }
}
