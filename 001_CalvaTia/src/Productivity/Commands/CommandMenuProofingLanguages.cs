/*
 * Builds a menu of proofing-language commands from the current user's registry settings for the
 * running PowerPoint version, followed by a separator and a command that opens the
 * spelling-language dialog. The constructor creates the registry reader and the two fixed trailing
 * commands. Update then reads the LCIDs through ExtractLcids and rebuilds the Commands list when
 * Utils.AreEqual reports a change. ExtractLcids reads one of two registry layouts: up to
 * PowerPoint 2013 it uses integer value names plus AddLanguage entries, and later versions use
 * culture names plus the OS languages, turned into LCIDs. The reader methods are virtual and
 * RegAccess is settable, so both can be replaced.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using CalvaTia.UiHub;
using CalvaTia.WindowManagement;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os.Registry;
using MelmeTor.UI.ViewManager;

namespace CalvaTia.Productivity.Commands {
    /// <summary>
    /// Represents command to set proofing language for selected shapes or set default proofing language
    /// and update current windows selection
    /// </summary>
    public class CommandMenuProofingLanguages : CommandMenu {
        /// <summary>
        /// LCID sequence the menu was last built from; Update compares fresh registry values
        /// against it to decide whether to rebuild.
        /// </summary>
        private IEnumerable<int> _lcids;
        private IRegAccess _regAccess;
        private CommandBase _separator;
        private CommandBase _spellingLanguages;

        public CommandMenuProofingLanguages(Container container) : base(container, new IconId(IconIds.PROOFING_LANGUAGE)) {
            // Default registry reader; the public setter allows another IRegAccess to be assigned
            // afterwards.
            RegAccess = new RegAccess();
            InitializeCommands();
        }

        /// <summary>
        /// Create separator and command to open the spelling language dialog
        /// </summary>
        private void InitializeCommands() {
            Separator = new CommandSeparator();

            string cmdSpellingLanguage;

            // To send "BrowseDialog" command, MSO is split for PowerPoint 2007 and above versions
            if (Container.ComponentByType<PptApi.PptApi>().Application.ToVersion() == PPTVersions.VERSION_2007) {
                cmdSpellingLanguage = MsoIds.SpellingLanguageMso2007;
            }
            else {
                cmdSpellingLanguage = MsoIds.SpellingLanguageMso2010;
            }

            // The callback captures the Mso id chosen above, so the version is checked once at
            // construction, not on each click.
            SpellingLanguages = Container.Factory.CreateCallback(Container, () => Container.ComponentByType<PptApi.PptApi>().ExecuteMso(cmdSpellingLanguage), new LocalizedText(MsoIds.SpellingLanguage));
        }

        /// <summary>
        /// Check if there is any active window at this moment
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool CanExecute(object parameter) {
            var windowManagement = Container.ComponentByType<WindowManagement.WindowManagement>();

            // Enablement depends only on an active window context being present, not on what is
            // selected.
            return Utils.IsNotNull(windowManagement.ActiveWindowContext);
        }

        /// <summary>
        /// Update list of lcids and re-create commands
        /// </summary>
        public override void Update() {
            IEnumerable<int> lcids = ExtractLcids();

            if (!Utils.AreEqual(Lcids, lcids)) {
                Lcids = lcids;

                // The list is cleared first, so after a rebuild the sorted language commands come
                // first and the separator and spelling-language command always come last.
                Commands.Clear();

                // Sorting uses each command title's string form with the default string
                // comparison.
                var list = Lcids.Select(CreateProofingCommand).OrderBy(x => x.Title.ToString());
                Commands.AddRange(list);

                Commands.Add(Separator);
                Commands.Add(SpellingLanguages);
            }
        }

        /// <summary>
        /// Extract LCIDS from registry paths, less or greater PowerPoint 2013 is differently
        /// and delegated to separate methods
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerable<int> ExtractLcids() {
            // Stays empty if any step below throws; the exception is logged and the empty sequence
            // is returned.
            IEnumerable<int> lcids = Enumerable.Empty<int>();

            try {
                PptApi.PptApi pptApi = Container.ComponentByType<PptApi.PptApi>();
                Microsoft.Office.Interop.PowerPoint.Application application = pptApi.Application;
                // For example, a version of major 15 and minor 0 gives
                // Office\15.0\Common\LanguageResources under HKEY_CURRENT_USER.
                string path = string.Format(@"Office\{0}.{1}\Common\LanguageResources", application.ToVersion().Major, application.ToVersion().Minor);

                // The branch uses pptApi.PPTVersion, while the path above comes from
                // application.ToVersion().
                if (pptApi.PPTVersion <= PPTVersions.VERSION_2013) {
                    // In powerpoint 2010 there are some additional lcids (proofing languages)
                    // which could not be read from keys
                    lcids = LcidValues(path + @"\ProofAndEditingLanguages").Concat(LcidAdditionalValues(path)).Distinct().ToArray();
                }
                else {
                    // Culture names are built with user overrides off, and each culture's LCID is
                    // taken, so later versions yield the same integer form as the older branch.
                    lcids = CultureValues(path + @"\ProofAndEditingLanguagesCollection")
                        .Concat(CultureAdditionalValues(path))
                        .SelectSafe(x => new CultureInfo(x, false))
                        .Select(x => x.LCID)
                        .Distinct()
                        .ToArray();
                }
            }
            catch (Exception exception) {
                Logger.LogException(exception);
            }

            return lcids;
        }

        /// <summary>
        /// Keeps value names that are integers whose data, as a string, equals "Enabled" or
        /// "ShowAccent" ignoring case; for example, name "1033" with data "Enabled" yields 1033.
        /// </summary>
        public virtual IEnumerable<int> LcidValues(string path) {
            return RegAccess
                .GetValues(RegRoot.HKEY_CURRENT_USER, path)
                .Where(x => x.Key.IsInteger() && (x.Value.ToString().EqualsIgnoreCaseSafe("Enabled") || x.Value.ToString().EqualsIgnoreCaseSafe("ShowAccent")))
                .Select(x => x.Key.ConvertTo<int>());
        }

        /// <summary>
        /// Reads the LanguageResources key itself rather than a subkey, keeping only the two
        /// AddLanguage value names and unboxing their data as int.
        /// </summary>
        public virtual IEnumerable<int> LcidAdditionalValues(string path) {
            return RegAccess
                .GetValues(RegRoot.HKEY_CURRENT_USER, path)
                .Where(x => x.Key == "AddLanguage" || x.Key == @"1.8\AddLanguage")
                .SelectSafe(x => (int)x.Value);
        }

        /// <summary>
        /// Only the value names are used, as culture names; the value data is ignored.
        /// </summary>
        public virtual IEnumerable<string> CultureValues(string path) {
            return RegAccess
                .GetValues(RegRoot.HKEY_CURRENT_USER, path)
                .Keys;
        }

        /// <summary>
        /// Returns the data of the OS primary and secondary language values as strings, which
        /// ExtractLcids then parses as culture names.
        /// </summary>
        public virtual IEnumerable<string> CultureAdditionalValues(string path) {
            return RegAccess
                .GetValues(RegRoot.HKEY_CURRENT_USER, path)
                .Where(x => x.Key == "OSPrimaryLanguage" || x.Key == "OSSecondaryLanguage")
                .Select(x => x.Value.ToString());
        }

        /// <summary>
        /// One command per LCID, with the LCID passed to the factory as a constructor argument.
        /// </summary>
        private CommandSetProofingLanguage CreateProofingCommand(int lcid) {
            return Container.Factory.Create<CommandSetProofingLanguage>(Container, lcid);
        }

        public IEnumerable<int> Lcids {
            get { return _lcids; }
            set { _lcids = value; }
        }

        public IRegAccess RegAccess {
            get { return _regAccess; }
            set { _regAccess = value; }
        }

        private CommandBase Separator {
            get { return _separator; }
            set { _separator = value; }
        }

        private CommandBase SpellingLanguages {
            get { return _spellingLanguages; }
            set { _spellingLanguages = value; }
        }
    }
}
