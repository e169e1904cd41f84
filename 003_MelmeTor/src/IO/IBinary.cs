namespace MelmeTor.IO
{
    /// <summary>
    /// An object with a byte form, so it can be sent between processes: FromBytes reads what
    /// ToBytes wrote.
    /// </summary>
    public interface IBinary
    {
        byte[] ToBytes();
        void FromBytes(byte[] data);
    }
}
