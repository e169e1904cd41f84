/*
 * Checks the tutorial command, which returns -1 when the tutorial file is missing from the
 * deployment folder and 0 once a file is there. A dummy file is created for the second case and
 * always deleted afterwards.
 */
using System.IO;
using LordaVo;
using MelmeTor.Application.Deployment;
using Xunit;

namespace Tests.LordaVo
{
    public class TutorialTests
    {
        [Fact]
        public void OpenTutorialOpensTheTutorialInAppDataAndFailsWithoutIt()
        {
            AppInfo.Init(typeof(Program).Assembly);
            string tutorial = Path.Combine(PathLocations.GetDeploymentFolder(), "Evvotix Tutorial.pptx");
            // Makes sure the file is absent, so the first call takes the failure path.
            File.Delete(tutorial);
            Assert.Equal(-1, Program.Main(new[] { "-OpenTutorial" }));

            Directory.CreateDirectory(Path.GetDirectoryName(tutorial));
            File.WriteAllText(tutorial, "pptx");
            try
            {
                // With no program for a .pptx here, the shell's failure is logged, as ProcessStarter.RunSafe does.
                Assert.Equal(0, Program.Main(new[] { "-OpenTutorial" }));
            }
            finally
            {
                // Runs even if the assertion fails, so the dummy file does not affect later runs.
                File.Delete(tutorial);
            }
        }
    }
}
