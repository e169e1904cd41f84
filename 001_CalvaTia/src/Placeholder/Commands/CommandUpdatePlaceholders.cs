using CalvaTia.Agenda.Models;
using System.Linq;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using static MelmeTor.Threading.Tasks;
using MelmeTor.UI;
using MelmeTor.UI.ViewManager;
using STCore = Microsoft.Office.Core;
using STPpt = Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Placeholder.Models;
using CalvaTia.Placeholder.Properties;

namespace CalvaTia.Placeholder.Commands
{
  /// <remarks>
  /// Component not under unit test control because it is a command for user interaction.
  /// CreateTask() is a public method so is under unit test.
  /// A sub task is not added as subnode to the root task, because this sub task must be created at runtime and not at check-time.
  /// This sub task is added later at runtime.
  /// </remarks>
  public class CommandUpdatePlaceholders : CommandCustomBase
  {
    [InjectAttribute]
    public PptApi.PptApi PptApi { get; set; }

    public CommandUpdatePlaceholders(Container container) : base(container, IconId.Empty)
    {
      Container.ResolveDependencies(this);
    }

    protected override bool CanExecuteCore(object value)
    {
      // Enabled only when a slide is selected, since CreateTask reads the master of that slide.
      return Utils.IsNotNull(PptApi.SelectedSlide(true));
    }

    protected override void ExecuteCore(object value)
    {
      var task = CreateTask();

      // An empty task means no visible presentation-wide placeholder had a matching menu command;
      // the user is told nothing was updated.
      if(task.Children.Count == 0)
      {
        Container.ComponentByType<MelmeTor.UI.ViewManager.ViewRegistry>().Show(new MessageBoxModel(Container, ExceptionGuardCatchAndShowMessage.DEFAULT_TITLE, new LocalizedText(GetType().Name + Resources.ErrorNothingWasUpdated)));
        
        return;
      }

      task.ProcessSlicedInUiThread(Container, OnError);
    }

    /// <summary>
    /// Builds two nodes per visible presentation-wide shape on the master whose name equals a menu
    /// command's placeholder name: its text placeholders are replaced, then the command's insert
    /// task refreshes the shape in place; shapes without such a command are skipped.
    /// </summary>
    public TaskBase CreateTask()
    {
      var nodeRoot = new Node(Container);
      var pptSlide = PptApi.SelectedSlide(true);

      // The menu's entries follow the master only once it is updated, which opening it does; the
      // update button on the ribbon may be pressed before.
      Container.CommandByType<CommandMenuPlaceholder>().Update();

      foreach(STPpt.Shape pptShape in pptSlide.Master.Shapes)
      {
        if(IsPresentationWide(pptShape))
        {
          // The match is by exact placeholder name against the shape name, so renaming a master
          // shape detaches it from its command.
          var command = Container.CommandByType<CommandMenuPlaceholder>().Commands.OfType<CommandInsertSpPlaceholder>().FirstOrDefault(cmd => cmd.PlaceholderName == pptShape.Name);

          if(Utils.IsNotNull(command))
          {
            nodeRoot.AddNode(new Invoke(Container, () => Helper.ReplacePlaceholders(Container, pptShape)));

            nodeRoot.AddNode(command.CreateInsertTask(pptSlide, false, true));
          }
        }
      }
      
      return nodeRoot;
    }

    public void OnUpdateAgendaPlaceholders(STPpt.Presentation presentation, Node tasks)
    {
      // prepare

      var nodeRoot = new Node(Container);

      // Agenda placeholders are collected from the slide masters, and slide shapes are then
      // matched to them by name only.
      var pptAgendaPlaceholders = presentation.AllSlideMasterShapes(pptShape => PlaceholderAgenda.IsAgendaPlaceholder(pptShape)).ToArray();

      var agendaPlaceholderNames = pptAgendaPlaceholders.Select(pptShape => pptShape.Name).ToArray();

      // insert agenda placeholders

      foreach(STPpt.Slide pptSlide in presentation.Slides.ToEnumerable<STPpt.Slide>(false))
      {
        // Each matching slide shape gets two nodes in order: its text placeholders are replaced
        // first, then the insert task re-inserts it with replace set and push cleared.
        foreach(var pptShape in PptUtils.Shapes(pptSlide).ToEnumerable<STPpt.Shape>(false).Where(pptAgenda => agendaPlaceholderNames.Contains(pptAgenda.Name)))
        {
          var command = new CommandInsertSpPlaceholder(Container, pptShape.Name);

          nodeRoot.AddNode(new Invoke(Container, () => Helper.ReplacePlaceholders(Container, pptShape)));

          nodeRoot.AddNode(command.CreateInsertTask(pptSlide, false, true));
        }
      }

      // add tasks

      tasks.AddNode(nodeRoot);
    }

    public static bool IsPresentationWide(STPpt.Shape shape)
    {
      // Presentation-wide means the name is recognized as a master placeholder and the shape is
      // visible; hidden master shapes are ignored.
      return CommandInsertSpPlaceholder.IsMasterPlaceholder(shape.Name) && shape.Visible.ToBool();
    }
  }
}
