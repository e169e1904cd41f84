/*
 * Registers the support commands and locates the tutorial presentation. Init runs the base setup
 * and then InitCommands, which adds six commands made by the container's factory. The injected
 * PptApi reaches the running PowerPoint application, so the active presentation can be matched
 * against the bundled tutorial. TutorialPath resolves the tutorial location from a user
 * preference.
 */
using System;
using System.IO;

using CalvaTia.PptApi;
using CalvaTia.Support.Commands;
using MelmeTor;
using MelmeTor.Application.Deployment;
using MelmeTor.Application.Preferences;
using MelmeTor.Extensions;
using MelmeTor.Model;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Support
{
    public class Support : Component
    {
        public static string DEFAULT_TUTORIAL= "Evvotix Tutorial.pptx";
        PptApi.PptApi pptApi;

        public Support(Container container) : base(container)
        {
        }

        public override void Init()
        {
            base.Init();

            InitCommands();
        }

        public override void InitCommands()
        {
            base.InitCommands();

            Commands.Add(Container.Factory.Create<CommandShowVideos>(Container));
            Commands.Add(Container.Factory.Create<CommandShowSupport>(Container));
            Commands.Add(Container.Factory.Create<CommandShowTutorial>(Container));
            Commands.Add(Container.Factory.Create<CommandReportAProblem>(Container));
            Commands.Add(Container.Factory.Create<CommandSendLogAsEmail>(Container));
            Commands.Add(Container.Factory.Create<CommandShowManual>(Container));
        }

        [Inject]
        public PptApi.PptApi PptApi
        {
            get { return pptApi; }
            set { pptApi = value; }
        }

        /// <summary>
        /// Only file names are compared, so any presentation named like the bundled tutorial
        /// matches, wherever it was opened from. The count is checked first so ActivePresentation
        /// is read only while a presentation is open.
        /// </summary>
        public bool IsDefaultTutorialPresentation()
        {
            bool result= false;
            if (Utils.IsNotNull(PptApi.Application) && PptApi.Application.Presentations.Count > 0)
            {
                Microsoft.Office.Interop.PowerPoint.Presentation presentation= PptApi.Application.ActivePresentation;
                if(presentation != null)
                {
                    result= presentation.Name==DefaultTutorial().Name;
                }
            }

            return result;
        }

        /// <summary>
        /// Always the bundled file beside the binaries; the preference used by TutorialPath is not
        /// read here.
        /// </summary>
        public FileInfo DefaultTutorial()
        {
            return new FileInfo(Path.Combine(AppInfo.BinaryPath, DEFAULT_TUTORIAL));
        }

        /// <summary>
        /// Absolute URIs and rooted paths pass through unchanged. Anything else is joined to the
        /// binary folder, so Guide.pptx becomes BinaryPath\Guide.pptx, and an unset preference
        /// yields the bundled tutorial.
        /// </summary>
        public virtual string TutorialPath()
        {
            string result = Container.ComponentByType<AppPreferences>().Get("SupportTutorialPath", DEFAULT_TUTORIAL);

            bool isUri = Uri.IsWellFormedUriString(result, UriKind.Absolute);
            if (!Path.IsPathRooted(result) && !isUri)
            {
                result = Path.Combine(AppInfo.BinaryPath, result);
            }

            return result;
        }
    }
}
