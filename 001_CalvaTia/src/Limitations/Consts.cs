/*
 * Holds the limitations' string keys in three groups: text ids of the message box and its command,
 * preference keys, and query argument names.
 */
namespace CalvaTia.Limitations
{
    /// <summary>
    /// Text ids, preference keys and webshop query arguments of the limitations.
    /// </summary>
    public static class Consts
    {
        public static readonly string LIMITATION_MSG_BOX_TITLE = "LimitationMsgBoxTitle";
        public static readonly string LIMITATION_MSG_BOX_INFO = "LimitationMsgBoxInfo";
        public static readonly string CMD_OPEN_WEBSHOP = "CmdOpenWebshop";

        /// <summary>
        /// Preference keys: the "don't show again" flag for the expired trial, plus the industry
        /// and the number of employees.
        /// </summary>
        public static readonly string APP_PREFERENCES_LIMITATION_TRIAL_EXPIRED_DONT_SHOW_AGAIN = "LimitationTrialExpiredDontShowAgain";
        public static readonly string PREFERENCE_INDUSTRY_ID = "IndustryId";
        public static readonly string PREFERENCE_NUM_COMPANY_EMPLOYEES = "NumCompanyEmployees";

        /// <summary>
        /// Query argument names; the employee count goes under "employees", though the field name
        /// is spelled EMTPLOYEES.
        /// </summary>
        public static readonly string ARG_BOARD = "board";
        public static readonly string ARG_INDUSTRY = "industry";
        public static readonly string ARG_NUM_COMPANY_EMTPLOYEES = "employees";
    }
}
