namespace MelmeTor.IO.NamedPipes
{
    /// <summary>
    /// Kind of a pipe message, sent as an int before the message number. Only Data carries a body.
    /// </summary>
    public enum MessageType
    {
        Data = 0,
        Terminate = 1,
        IpcControl = 2,
    }
}
