using System.Security.Cryptography;
using MelmeTor.Model;

namespace MelmeTor.Security.Cryptography
{
    /// <summary>
    /// Creates hash algorithms; MD5 is used for folder names and IDs, not for security.
    /// </summary>
    public class HashAlgorithmFactory
    {
        public HashAlgorithmFactory()
        {
        }

        public HashAlgorithmFactory(Container container)
        {
        }

        /// <summary>
        /// True when the system allows only FIPS-validated algorithms.
        /// </summary>
        public virtual bool IsFIPSCompliant()
        {
            return CryptoConfig.AllowOnlyFipsAlgorithms;
        }

        /// <summary>
        /// The MD5 that callers use to turn IDs into folder names.
        /// </summary>
        public virtual HashAlgorithm CreateMD5Safe()
        {
            return MD5.Create();
        }
    }
}
