using MelmeTor;

namespace CalvaTia.Proofing.Rules
{
    /// <summary>
    /// Hidden texts of the rule configuration, looked up by their numbers.
    /// </summary>
    internal static class Id
    {
        public static readonly string _1580165934 = w.axo(1580165934);
        public static readonly string _1580165972 = w.axo(1580165972);
        public static readonly string _1580166008 = w.axo(1580166008);
        public static readonly string _1580166029 = w.axo(1580166029);
        public static readonly string _1580166032 = w.axo(1580166032);
        public static readonly string _1580180283 = w.axo(1580180283);
    }
}
