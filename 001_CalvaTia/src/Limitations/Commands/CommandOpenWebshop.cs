/*
 * A hyperlink command whose target address is built once, in the constructor, by CreateURI; later
 * preference changes therefore do not alter an existing command's link.
 */
namespace CalvaTia.Limitations.Commands
{
    using MelmeTor.Application.Localization;
    using MelmeTor.Application.Preferences;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;
    using MelmeTor.Os;
    using MelmeTor.Web;

    public class CommandOpenWebshop : CommandHyperlink
    {
        #region Public Constructors

        public CommandOpenWebshop(Container container)
            : base(container, CreateURI(container), new LocalizedText(Consts.CMD_OPEN_WEBSHOP), IconId.Empty)
        { }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// The query holds a few fixed values, the user ID, the CPU ID under ARG_BOARD and, only
        /// when their preferences hold non-empty text, the industry ID and employee count.
        /// ToHttpString serializes these onto a fixed base address, and Dictionary.Add throws on a
        /// repeated key, so every key must be distinct.
        /// </summary>
        public static string CreateURI(Container container)
        {
            var prefs = container.ComponentByType<AppPreferences>();
            var user = container.Factory.Create<UserIdExtractor>(container).UserId();
            var args = new System.Collections.Generic.Dictionary<string, string>();
            args.Add("method", "add");
            args.Add("id", "71");
            args.Add("ver", "1");
            args.Add("user", user);

            args.Add(Consts.ARG_BOARD, CpuId.GetCPUId(container));

            if (!string.IsNullOrEmpty(prefs.Get<string>(Consts.PREFERENCE_INDUSTRY_ID, string.Empty)))
            {
                args.Add(Consts.ARG_INDUSTRY, prefs.Get<string>(Consts.PREFERENCE_INDUSTRY_ID, string.Empty));
            }
            if (prefs.HasKey(Consts.PREFERENCE_NUM_COMPANY_EMPLOYEES) && !string.IsNullOrEmpty(prefs.Get<string>(Consts.PREFERENCE_NUM_COMPANY_EMPLOYEES, string.Empty)))
            {
                args.Add(Consts.ARG_NUM_COMPANY_EMTPLOYEES, prefs.Get<string>(Consts.PREFERENCE_NUM_COMPANY_EMPLOYEES, string.Empty));
            }

            return "http://www.webshop.example/index.php?" + args.ToHttpString();
        }

        #endregion Public Methods
    }
}
