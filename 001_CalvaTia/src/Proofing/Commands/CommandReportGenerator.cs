/*
 * Runs proofing over every PowerPoint file under a chosen path, one file at a time, and collects
 * visible warnings into one report. ExecuteCore queues the files and starts the chain.
 * ProcessNextFile opens the next presentation and starts a CheckCore job, and the job's Finished
 * handler writes that file's warnings, closes the presentation and calls ProcessNextFile again.
 * The fields carry state across these asynchronous callbacks, so executing again before the chain
 * ends replaces the queue and document it is using. The report is saved after each file, so
 * partial results are already on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;
using CalvaTia.Proofing.Models;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules;
using CalvaTia.PptApi;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Extensions;
using MelmeTor.UI;
using CalvaTia.Common.Models;
using MelmeTor.UI.ViewManager;

namespace CalvaTia.Proofing.Commands {

  /// <summary>
  /// Command to generate reports
  /// </summary>
  public class CommandReportGenerator : CommandCustomBase {
    private const string REPORT_PROD = "report";
    private const string NODE = "node";
    private const string REPORT_PATH = "path";
    private const string COMMANDS = "commands";
    private const string EXC_DIR_FILE_NOT_FOUND = "Directory or file not found: {0}";
    /// <summary>
    /// The timestamp format fixes the name; a start at 14:05:09 UTC gives a name ending in
    /// "_140509.xml".
    /// </summary>
    private const string REPORT_FILE_NAME = "report_{0:yyyyMMdd_HHmmss}.xml";

    private string _directory;
    private DocObj<LocalizedText> _progressMessage = null;
    private Queue<FileInfo> _fileList;
    private DateTime _processingStart;
    private XElement _root;
    private XDocument _document;

    /// <summary>
    /// The container dependency
    /// </summary>
    public CommandReportGenerator(Container container)
      : base(container) {
      ProgressMessage = new DocObj<LocalizedText>(container);
      ProgressMessage.PropertyChanged += (s, p) => { };
    }

    protected override void ExecuteCore(object parameter) {
      // Captured once, so every save in this run targets the same file name.
      ProcessingStart = DateTime.UtcNow;
      FileDialogChooser chooser = new FileDialogChooser();
      Directory = chooser.ChooseDir();
      if (!string.IsNullOrEmpty(Directory)) {
        // Throws ArgumentException when the chosen path is neither an existing directory nor a
        // file.
        FileList = ScanFilesAndFolders(Directory).ToQueue();
        Root = new XElement(REPORT_PROD);
        // Root is kept separately so that later files append to the same element that Document
        // saves.
        Document = new XDocument(Root);
        ProcessNextFile();
      }
    }

    private void ProcessNextFile() {
      // An empty queue ends the chain silently.
      if (FileList.Any()) {
        var fileName = FileList.Dequeue();
        // Opened as not read-only, as an untitled copy and without a window, per the
        // Presentations.Open argument order.
        Microsoft.Office.Interop.PowerPoint.Presentation ppt = Container.ComponentByType<PptApi.PptApi>().Application.Presentations.Open(fileName.FullName, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoFalse);
        RootNode rootNode = new RootNode(Container);

        // The core is bound to the active window context; the opened presentation reaches the
        // check only through the CheckContext below.
        var checkCore = new CheckCore(Container, Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext);
        rootNode.WarningLevelFilter.Level.ValueT = WarningLevels.Level4;
        // Writing happens before Close, and the recursion happens only after both, so files are
        // checked strictly one after another.
        checkCore.Worker.Finished += (s, e) => { ParseWarningNodesAndWriteXML(fileName, rootNode); ppt.Close(); ProcessNextFile(); };
        checkCore.Worker.Start(checkCore.MainJob, new Runtime.CheckContext(Container, checkCore, Container.ComponentByType<Proofing>().RuleSet, ppt, new PresentationWrapper(Container), rootNode, null, null), LocalizedText.Empty);
      }
    }

    private Queue<FileInfo> FileList {
      get { return _fileList; }
      set { _fileList = value; }
    }

    private string Directory {
      get { return _directory; }
      set { _directory = value; }
    }

    private DocObj<LocalizedText> ProgressMessage {
      get { return _progressMessage; }
      set { _progressMessage = value; }
    }

    /// <summary>
    /// A directory's own files come before those of its subdirectories. "?" in GetFiles matches
    /// zero or one character, so both deck.ppt and deck.pptx match. A file path given directly is
    /// taken whatever its extension.
    /// </summary>
    private static IEnumerable<FileInfo> ScanFilesAndFolders(string s) {
      var res = new List<FileInfo>();
      if (System.IO.Directory.Exists(s)) {
        res.AddRange(System.IO.Directory.GetFiles(s, "*.ppt?").Select(c => new FileInfo(c)));
        res.AddRange(System.IO.Directory.GetDirectories(s).SelectMany(d => ScanFilesAndFolders(d)));
      } else if (System.IO.File.Exists(s)) {
        res.Add(new FileInfo(s));
      } else {
        throw new ArgumentException(string.Format(EXC_DIR_FILE_NOT_FOUND, s));
      }
      return res;
    }

    private DateTime ProcessingStart {
      get { return _processingStart; }
      set { _processingStart = value; }
    }

    private XElement Root {
      get { return _root; }
      set { _root = value; }
    }

    private XDocument Document {
      get { return _document; }
      set { _document = value; }
    }

    /// <summary>
    /// The full file path goes into each entry so warnings from different presentations stay
    /// distinguishable in the shared report.
    /// </summary>
    private static XElement XMLNodeOfWarningNode(WarningNode warningNode, string path) {
      var nodeElement = new XElement(NODE);
      nodeElement.AddAttribute(REPORT_PATH, path);
      nodeElement.AddAttribute("code", warningNode.CheckProcessor.Config.WarningCode);
      nodeElement.AddAttribute("type", warningNode.CheckProcessor.Config.WarningType);
      nodeElement.AddAttribute("category", warningNode.CheckProcessor.Config.WarningCategory);
      nodeElement.AddAttribute("level", warningNode.WarningLevel);
      nodeElement.AddAttribute(NodeFieldNames.WARNINGDETAILS_MESSAGE, warningNode.Message);
      nodeElement.AddAttribute(NodeFieldNames.WARNINGDETAILS_DETAILS, GetXElementValue(warningNode.Details));
      nodeElement.AddAttribute(NodeFieldNames.WARNINGDETAILS_STATE, warningNode.State.Value);
      nodeElement.AddAttribute(COMMANDS, GetMSOCommandsConvertToXMLString(warningNode));
      return nodeElement;
    }

    /// <summary>
    /// Null passes through as null and object arrays are joined with commas. Any other value's
    /// string loses one enclosing bracket pair, so "[a, b]" becomes "a, b".
    /// </summary>
    private static object GetXElementValue(object detailsObj) {
      object value = detailsObj;
      if (detailsObj.IsNotNull()) {
        if (detailsObj is object[]) {
          value = (detailsObj as object[]).Join(",");
        } else {
          string valueStr = detailsObj.ToString();
          if (valueStr.StartsWith("[") && valueStr.EndsWith("]")) {
            valueStr = valueStr.StripBegin("[").StripEnd("]");
          }

          value = valueStr;
        }
      }

      return value;
    }

    /// <summary>
    /// Only the first command is tested, with a null parameter.
    /// </summary>
    private static object GetMSOCommandsConvertToXMLString(WarningNode warningNode) {
      if (warningNode.Commands.Any()) {
        if (warningNode.Commands.First().CanExecute(null)) {
          return "command upon request";
        } else {
          return "no fix available";
        }
      } else {
        return "info only";
      }
    }

    private void ParseWarningNodesAndWriteXML(FileInfo file, RootNode rootNode) {
      var warnings = rootNode.AllChildren().OfType<WarningNode>().Where(n => n.IsVisible.Value).ToArray();

      Root.Add(warnings.Select(n => XMLNodeOfWarningNode(n, file.FullName)));
      // The whole accumulated document is saved each time, overwriting the save made after the
      // previous file.
      Document.Save(Path.Combine(Directory, string.Format(REPORT_FILE_NAME, ProcessingStart)));

    }
  }
}
