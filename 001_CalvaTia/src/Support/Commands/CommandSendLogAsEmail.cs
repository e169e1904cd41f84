/*
 * Emails the program's logs to support through the inherited mail dialog. Attachments gathers the
 * .log and .stacktrace files lying directly in the application data folder, compresses them into
 * one new temp archive and returns that archive as the only attachment. The recipient is the
 * default help address with the mailto prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MelmeTor.Application.Deployment;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.IO;
using MelmeTor.Model;
using MelmeTor.Web;

namespace CalvaTia.Support.Commands
{
  public class CommandSendLogAsEmail : CommandSendToEmail
  {
    public static readonly string EMAIL_PREFIX = "mailto:";
    public static readonly string DEFAULT_HELP_EMAIL = "support@slideproof.example";
    public static readonly LocalizedText DEFAULT_DISPLAY_NAME = new UnlocalizedText("Support");

    public CommandSendLogAsEmail(Container container) : base(container, EMAIL_PREFIX + DEFAULT_HELP_EMAIL, DEFAULT_DISPLAY_NAME, new UnlocalizedText("CalvaTia Error Log"), new IconId(Icons.EmailEdit)) { }

    protected override IEnumerable<MailAttachment> Attachments()
    {
      var appDataPath = new DirectoryInfo(AppInfo.AppDataPath);

      // SearchOption.TopDirectoryOnly ignores files in subfolders of the application data folder.
      var logFiles = appDataPath.GetFiles("*.log", SearchOption.TopDirectoryOnly);
      var stackTraceFiles = appDataPath.GetFiles("*.stacktrace", SearchOption.TopDirectoryOnly);
      // The millisecond timestamp gives each call its own temp file name, for example
      // CalvaTia_Error_2020-01-02-03-04-05-006.zip.bz2.
      var zipFileInfo = new FileInfo(Path.Combine(Path.GetTempPath(), string.Format("CalvaTia_Error_{0}.zip.bz2", DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-fff"))));

      FileUtils.CompressZIP(logFiles.Concat(stackTraceFiles), zipFileInfo);

      // The inherited ExecuteCore calls Attachments, so a new archive is built on each execution.
      return new MailAttachment(zipFileInfo.FullName).ToScalarArray();
    }
  }
}
