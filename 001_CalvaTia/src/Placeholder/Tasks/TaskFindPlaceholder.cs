/*
 * Finds a template shape by name and writes it into a DocObj holder, which the caller keeps and
 * reads after the task has run. The lookup tries the master, then the library, then the installed
 * file, then an optional factory. If all of them yield nothing, it throws an
 * InvalidOperationException naming the template.
 */
using System;
using CalvaTia.Common.Models;
using CalvaTia.Localization;
using CalvaTia.PptApi;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Extensions;
using static MelmeTor.Threading.Tasks;
using STPpt = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Placeholder.Tasks
{
  public class TaskFindPlaceholder : TaskBase
  {
      private DocObj<STPpt.Shape> mResult;

    public TaskFindPlaceholder(Container container, DocObj<STPpt.Shape> result, string fileName, string name, Func<STPpt.Shape> createDefaultTemplate) : base(container)
    {
      Name = name;
      Result = result;
      FileName = fileName;
      CreateDefaultTemplate = createDefaultTemplate;
    }

    public override bool Process()
    {
      var finder = Container.Factory.Create<TemplateFinder>(Container, FileName, Name);

      // The ?? chain stops at the first non-null result, so later sources are searched only when
      // the earlier ones find nothing.
      Result.Value = finder.FindTemplateInMaster() ?? finder.FindTemplateInLibrary() ?? finder.FindTemplateInInstalledFile();

      // The fallback factory runs only after all three searches fail, and only when one was
      // supplied.
      if(Utils.IsNull(Result.Value) && Utils.IsNotNull(CreateDefaultTemplate))
      {
        Result.Value = CreateDefaultTemplate.Invoke();
      }

      ThrowUtils.ThrowIfNull<InvalidOperationException>(Result.Value, (new LocalizedTextFormatted(CalvaTia.Placeholder.Properties.Resources.TaskFindPlaceholderErrorTemplateNotFound, Name)).ToString());

      return false;
    }

    public STPpt.Shape TestResultValue
    {
      get
      {
        return Result.Value;
      }
    }

    private DocObj<STPpt.Shape> Result
    {
      get { return mResult; }
      set { mResult = value; }
    }

    private string mName;

    private string Name
    {
      get { return mName; }
      set { mName = value; }
    }

    private string mFileName;

    private string FileName
    {
      get { return mFileName; }
      set { mFileName = value; }
    }

    public Func<STPpt.Shape> CreateDefaultTemplate { get; set; }

    #region  --- static methods ---

    /// <summary>
    /// Use this method for unit test only.
    /// </summary>
    public static TaskFindPlaceholder CreateTestTaskFindPlaceholder(string name, Func<object> createDefaultTemplate = null)
    {
      var container = Container.CreateTestContainer();

      // The test container and the default library file name are fixed. A given object factory is
      // wrapped with a cast to Shape, which throws InvalidCastException for any other object,
      // while null leaves the fallback unset.
      return new TaskFindPlaceholder(container, new DocObj<STPpt.Shape>(container), TemplateFinder.DEFAULT_LIBRARY_FILE_NAME, name, Utils.IsNotNull(createDefaultTemplate) ? () => (STPpt.Shape)createDefaultTemplate() : null);
    }

    #endregion
  }
}
