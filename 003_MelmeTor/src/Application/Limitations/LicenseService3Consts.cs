/*
 * Holds the dictionary keys, the protocol version value and the paired response codes and texts
 * for the key-value exchange with ILicenseService3. LicenseServiceClient3.CreateArgs builds its
 * request dictionary from the request keys here.
 */
namespace MelmeTor.Application.Limitations
{
    public class LicenseService3Consts
    {
        /// <summary>
        /// Every member is static, so an instance carries no state.
        /// </summary>
        public LicenseService3Consts()
        {

        }

        /// <summary>
        /// Request keys start here; KEY_EMAIL and KEY_CONFIGURATION also name the AppPreferences
        /// entries that CreateArgs reads.
        /// </summary>
        public static readonly string KEY_EMAIL = "email";

        public static readonly string KEY_USER_ID = "uid";

        public static readonly string KEY_CPU_ID = "cpuid";

        public static readonly string KEY_MACHINE_NAME = "machinename";

        public static readonly string KEY_IP = "ip";

        public static readonly string KEY_CONFIGURATION = "configuration";

        public static readonly string KEY_API_VERSION = "APIVersion";

        public static readonly string API_VERSION = "3.0";

        /// <summary>
        /// Keys for entries in the reply dictionary.
        /// </summary>
        public static readonly string KEY_RESPONSE_CODE = "ResponseCode";

        public static readonly string KEY_RESPONSE_TEXT = "ResponseText";

        public static readonly string KEY_LICENSE_EXPIRY_DATE = "LicenseExpiryDate";

        public static readonly string KEY_LICENSE_STATE = "LicenseState";

        /// <summary>
        /// Each code is paired with the text on the line after it. The 300s cover bad input or an
        /// invalid client, the 400s lookups that found no domain or serial, and the 500s license or
        /// group states that block a license.
        /// </summary>
        public static readonly int RESPONSE_CODE_SUCCESS = 200;
        public static readonly string RESPONSE_TEXT_RESPONSE_CODE_SUCCESS = "OK, license has been returned";

        public static readonly int RESPONSE_CODE_ERROR_NO_ARGUMENTS_PROVIDED = 300;
        public static readonly string RESPONSE_TEXT_ERROR_NO_ARGUMENTS_PROVIDED = "Bad Request. verfiy provided input data";

		public static readonly int RESPONSE_CODE_ERROR_CLIENT_INVALID = 301;
        public static readonly string RESPONSE_TEXT_ERROR_CLIENT_INVALID = "No valid client";

        public static readonly int RESPONSE_CODE_ERROR_DOMAIN_NOT_FOUND = 401;
        public static readonly string RESPONSE_TEXT_ERROR_DOMAIN_NOT_FOUND = "No domain for the application key was found";

        public static readonly int RESPONSE_CODE_ERROR_ACCOUNT_NOT_FOUND = 402;
        public static readonly string RESPONSE_TEXT_ERROR_ACCOUNT_NOT_FOUND = "Serial was not found for the requested domain";

        public static readonly int RESPONSE_CODE_ERROR_ACCOUNT_INACTIVE = 501;
        public static readonly string RESPONSE_TEXT_ERROR_ACCOUNT_INACTIVE = "The license is not active";

        public static readonly int RESPONSE_CODE_ERROR_GROUP_INACTIVE = 502;
        public static readonly string RESPONSE_TEXT_ERROR_GROUP_INACTIVE = "The serials group is not active";

		public static readonly int RESPONSE_CODE_ERROR_NO_ACTIVATION_LEFT = 503;
        public static readonly string RESPONSE_TEXT_ERROR_NO_ACTIVATION_LEFT = "No activations left";

		public static readonly int RESPONSE_CODE_ERROR_LICENSE_DEACTIVATED = 504;
        public static readonly string RESPONSE_TEXT_ERROR_LICENSE_DEACTIVATED = "This license has been deactivated";
    }
}
