namespace MelmeTor.Os
{
    /// <summary>
    /// Programs of the system that ProcessStarter runs by name.
    /// </summary>
    public static class Programs
    {
        public const string WindowsExplorer = "explorer.exe";
    }
}
