/*
 * Opens a problem report by handing an external process a command string built from version,
 * environment, language and operating system details, plus any exception. The values are gathered
 * at execution time, empty ones are dropped, and the rest are joined as escaped key=value pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelmeTor;
using MelmeTor.Application.Deployment;
using MelmeTor.Application.Preferences;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os;
using CalvaTia;

namespace CalvaTia.Support.Commands
{
  public class CommandReportAProblem : CommandCustomBase
  {
    public CommandReportAProblem() : this(Container.CreateTestContainer()) { }

    public CommandReportAProblem(Container container) : base(container, new IconId(Icons.Earth)) { }

    public CommandReportAProblem(Container container, Exception e) : this(container)
    {
      Exception = e;
    }

    protected override void ExecuteCore(object parameter)
    {
      var prefs = Container.ComponentByType<AppPreferences>();
      var arguments = new Dictionary<string, string>
      {
        {CalvaTia.appVersion, AppInfo.CurrentVersion.VersionText + CalvaTia.branchRelease + AppInfo.CurrentVersion.ReleaseTier},
        {CalvaTia.powerpointVersion, Container.ComponentByType<PptApi.PptApi>().Application.Version},
        {"environment", prefs.Get(CalvaTia.install_backend_name, string.Empty)},
        {CalvaTia.systemlanguage, prefs.Get(CalvaTia.system_language, string.Empty)},
        {CalvaTia.os, prefs.Get(CalvaTia.system_os, string.Empty)}
      };

      if (Utils.IsNotNull(Exception))
      {
        // The message and the stack trace are joined with CalvaTia.exception_stacktrace between
        // them. A null StackTrace concatenates as empty text.
        arguments.Add(CalvaTia.exception, Exception.Message + CalvaTia.exception_stacktrace + Exception.StackTrace);
      }

      Container.Factory.Create<ProcessStarter>().RunSafe(CalvaTia.emailMessage + joinArguments(arguments));
    }

    private static string joinArguments(Dictionary<string, string> arguments)
    {
      var args = new StringBuilder();

      // Entries with null or empty values are skipped, so preferences that fall back to
      // string.Empty never appear. For example, {a: "x y", b: ""} yields a=x%20y; keys are not
      // escaped.
      foreach (var kv in arguments.Where(a => !string.IsNullOrEmpty(a.Value)))
      {
        if (args.Length > 0)
        {
          args.Append('&');
        }

        args.Append(kv.Key).Append('=').Append(Uri.EscapeDataString(kv.Value));
      }

      return args.ToString();
    }

    public Exception Exception { get; set; }
  }
}
