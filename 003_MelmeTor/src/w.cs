namespace MelmeTor
{
    /// <summary>
    /// Hidden-string lookup. Nothing is decoded: each call returns a placeholder made from its
    /// number, such as "w.axo(123)". The placeholder holds no braces, so string.Format on it
    /// never throws (it drops the arguments).
    /// </summary>
    public static class w
    {
        public static string axo(int id)
        {
            return "w.axo(" + id + ")";
        }
    }
}
