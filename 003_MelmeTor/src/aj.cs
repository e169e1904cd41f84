namespace MelmeTor
{
    /// <summary>
    /// Hidden-string lookup. Nothing is decoded: each call returns a placeholder made from its
    /// number, such as "aj.rq(123)". The placeholder holds no braces, so string.Format on it
    /// never throws (it drops the arguments).
    /// </summary>
    public static class aj
    {
        public static string rq(int id)
        {
            return "aj.rq(" + id + ")";
        }
    }
}
