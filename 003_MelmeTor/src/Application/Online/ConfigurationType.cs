namespace MelmeTor.Application.Online
{
    /// <summary>
    /// Which set of online services the clients talk to.
    /// </summary>
    public enum ConfigurationType
    {
        Production,
    }
}
