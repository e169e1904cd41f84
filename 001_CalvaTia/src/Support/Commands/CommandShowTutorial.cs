/*
 * Keeps a local copy of the tutorial presentation current and shows it. The constructor starts
 * with the default tutorial file, then runs UpdateTutorial on the worker pool. UpdateTutorial
 * points Presentation at a copy in the application data folder and refreshes it by download or
 * file copy, falling back to the auto-update server. Both paths overwrite only when MustOverwrite
 * allows it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using CalvaTia.Common.Commands;
using MelmeTor;
using MelmeTor.Application.Deployment;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Threading;

namespace CalvaTia.Support.Commands
{
  public class CommandShowTutorial : CommandShowPresentationBase
  {
    public CommandShowTutorial() : base(Container.CreateTestContainer(), IconId.Empty, null) { }

    public CommandShowTutorial(Container container) : base(container, new IconId(Icons.VideoClip), new FileInfo(Support.DEFAULT_TUTORIAL))
    {
      Container.ComponentByType<WorkerThreadPool>().RunAsync(UpdateTutorial, () => {}, Logger.LogException, "UpdateTutorial");
    }

    public virtual void UpdateTutorial()
    {
      var source = Container.ComponentByType<Support>().TutorialPath();
      var sourceFileName = Path.GetFileName(source);

      Presentation = new FileInfo(Path.Combine(AppInfo.AppDataPath, sourceFileName));

      if(Uri.IsWellFormedUriString(source, UriKind.Absolute))
      {
        DownloadIfNeeded(source);
      }
      else
      {
        CopyIfNeeded(source);
      }

      // Refresh rereads the file state, because Exists is cached and the copy or download may just
      // have created the file.
      Presentation.Refresh();

      if(!Presentation.Exists)
      {
        DownloadIfNeeded(AutoUpdate.AutoUpdate.DEFAULT_AUTO_UPDATE_URL + sourceFileName);
      }
    }

    public virtual void DownloadIfNeeded(string url)
    {
      MelmeTor.Execute.Call(() => { 
        try
        { 
          var lastModified = LastModified(url);

          // A HEAD request supplies the remote time without the file body. Any failure here,
          // including the request itself, is only written to debug output.
          if(MustOverwrite(lastModified))
          {
            var webClient = new WebClient();

            webClient.DownloadFile(url, Presentation.FullName);
          }
        } catch(Exception ex)
        {
          //trying to download tutorial but execution will continue because this is optional functionality
          Debug.WriteLine("exception while downloading tutorial: " + ex.Message);
        }
      }, MelmeTor.Execute.Mode.Silent);
    }

    public virtual void CopyIfNeeded(string path)
    {
      var localPath = new FileInfo(path);

      if(localPath.Exists && MustOverwrite(localPath.LastWriteTimeUtc))
      {
        localPath.CopyTo(Presentation.FullName, true);
      }
    }

    public virtual bool MustOverwrite(DateTime time)
    {
      // Returns true when the local copy is missing or older. For example, a local file written at
      // 10:00 and a source changed at 11:00 gives true.
      return !Presentation.Exists || Presentation.LastWriteTimeUtc < time;
    }

    public virtual DateTime LastModified(string url)
    {
      var webRequest = WebRequest.Create(url);

      webRequest.Method = "HEAD";

      using(HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
      {
        return webResponse.LastModified;
      }
    }
  }
}
