/*
 * Tells the two nested helpers of ClickOnceUpdater whether the application runs from a ClickOnce
 * deployment; UpdateHelper asks CheckForUpdateHelper, so both give the same answer.
 */
using System;
using System.Deployment.Application;

namespace MelmeTor.Application.Deployment
{
    public partial class ClickOnceUpdater
    {
        private sealed partial class CheckForUpdateHelper
        {
            /// <summary>
            /// True only for an application started from a ClickOnce deployment.
            /// </summary>
            public static Boolean IsClickOnceAppInstalled
            {
                get { return ApplicationDeployment.IsNetworkDeployed; }
            }
        }

        private sealed partial class UpdateHelper
        {
            public static Boolean IsClickOnceAppInstalled
            {
                // Delegates so that both helpers always agree; a change to the check belongs in
                // CheckForUpdateHelper only.
                get { return CheckForUpdateHelper.IsClickOnceAppInstalled; }
            }
        }
    }
}
