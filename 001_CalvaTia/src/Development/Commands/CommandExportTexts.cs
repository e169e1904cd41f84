/*
 * Development command that writes every localization table to a text file on the desktop, one
 * trimmed text per line. It then logs word statistics for the English table.
 */
using System.IO;
using System.Linq;
using System.Text;

using MelmeTor.Application.Localization;

using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

using MelmeTor.Os;
using MelmeTor.Patterns;


namespace CalvaTia.Development.Commands
{
    public class CommandExportTexts : CommandCustomBase
    {
        #region Constructor
        public CommandExportTexts(Container container) : base(container)
        {
        }

        #endregion

        #region Methods
        protected override void ExecuteCore(object value)
        {
            //export all texts as whitespacetokenizes single words

            foreach (var table in Singleton<LocalizationDatabase>.Instance.Tables)
            {
                var b = new StringBuilder();
                foreach (var id in table.Ids)
                {
                    b.Append(table.GetText(id).Trim());
                    b.Append("\r\n");
                }
                // One file per table, named "Temp" plus the table's language, for example
                // "Tempen.txt". An existing file with that name is overwritten.
                File.WriteAllText(Path.Combine(Folders.Desktop, "Temp" + table.Language + ".txt"), b.ToString());
            }

            // Splits each English text on whitespace, strips '.', ',' and '!' from the ends and
            // lowercases it. First throws if no table has language "en".
            var words = Singleton<LocalizationDatabase>.Instance.Tables.First(a => a.Language == "en").Texts.SelectMany(a => a.SplitByWhitespace()).Select(a => a.Trim(new[] { '.', ',', '!' }).ToLower()).ToArray();

            Logger.Debug("Text contains {0} words ({1} dinstkt)", words.Length, words.Distinct().Count());
            Logger.Debug("Most common words: ");
            // Groups equal words and logs the keys of the 100 largest groups, most frequent first.
            foreach (var group in words.GroupBy(a => a).OrderByDescending(a => a.Count()).Take(100))
            {
                Logger.Debug("{0};", group.Key);
            }
        }

        #endregion
    }
}
