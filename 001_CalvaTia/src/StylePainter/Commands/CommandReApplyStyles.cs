/*
 * Re-applies the presentation's style layouts to its slides as a job started on the styles
 * document's worker, labelled with the localized create-missing-style-relations text. CreateTasks
 * builds one TaskActions per style layout. For each slide, an action collects apply-style tasks
 * into that layout's list. A final action applies every collected task and removes StyleLayoutTag
 * from each non-null result that carries one.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.FixedResources;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Runtime;
using CalvaTia.StylePainter.Application;
using CalvaTia.StylePainter.Models;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.StylePainter.Commands
{
    public partial class CommandReApplyStyles : CommandCustomBase
    {
        public CommandReApplyStyles(Container container)
          : base(container)
        {
        }

        protected override void ExecuteCore(object value)
        {
            var wc = Container.ComponentByType<WindowManagement.WindowManagement>().ActiveWindowContext;
            var presentation = wc.Presentation;
            var stylesDoc = Container.ComponentByType<StylesDocument>();
            var stylesLayouts = presentation.StyleLayouts().ToArray();
            stylesDoc.Core.Worker.Start(CreateTasks(wc, stylesLayouts, presentation.Slides), new object(),
                                    new LocalizedText(Resources.Terms.CreateMissingStyleRelations));
        }

        public IJob CreateTasks(WindowContext wc, CustomLayout[] stylesLayouts, Slides slides)
        {
            var job = new Job(GetType().Name);

            foreach (var layout in stylesLayouts)
            {
                TaskActions t = new TaskActions(Container);
                job.Add(t);
                // Each layout gets a fresh list captured by its actions, and the apply action sees
                // only tasks the earlier slide actions added, so it must stay last.
                var all = new List<ApplicationTask>();

                // A null layout still gets a TaskActions with only the apply action, which finds
                // an empty list and does nothing.
                if (layout.IsNotNull())
                {
                    var taskFactory = Container.Factory.Create<ApplyStyleTaskFactory>(Container);

                    foreach (Slide slide in slides.ToEnumerable<Slide>(false))
                    {
                        // In C# 5 and later each foreach iteration captures its own slide, so
                        // every action works on a different slide.
                        t.Add(() => addApplicationTask(slide, taskFactory, all));
                    }
                }

                t.Add(() =>
                          {
                              foreach (var task in all)
                              {
                                  var stylePartsDoc = task.Apply(Container);
                                  if (stylePartsDoc.IsNotNull() && stylePartsDoc.Has<StyleLayoutTag>())
                                  {
                                      stylePartsDoc.Delete<StyleLayoutTag>();
                                  }
                              }
                          });
            }

            return job;
        }
    }
}
