namespace LordaVo
{
    /// <summary>
    /// A named setting and the value the diagnostic expects it to have.
    /// </summary>
    public class ExpectedValue<TKey, TValue>
    {
        public ExpectedValue(TKey key, TValue expected)
        {
            Key = key;
            Expected = expected;
        }

        public TKey Key { get; private set; }

        public TValue Expected { get; private set; }
    }
}
