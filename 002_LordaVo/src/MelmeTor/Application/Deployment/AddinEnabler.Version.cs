using System.Globalization;

namespace MelmeTor.Application.Deployment
{
    public partial class AddinEnabler
    {
        /// <summary>
        /// The Office version that a key under the Office path names ("16.0" gives 16), or 0 for
        /// a key that is not a version, such as "Common".
        /// </summary>
        public static double Version(string subkey)
        {
            double version;
            return double.TryParse(subkey, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out version) ? version : 0;
        }
    }
}
