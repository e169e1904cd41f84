/*
 * Runs startup actions in the order they were added, then calls named post-startup methods by
 * reflection. AddStartup wraps each action in a Step that carries its error-handling mode, its
 * allowed exception types and the loader's current EmergencyFileName. EmergencyFileName must
 * therefore be set before steps are added. AddPreferences fills a black list and a post-startup
 * list from comma-separated preference values. ExecuteSequence skips black-listed steps by
 * FullName; after the first failure that is not rethrown, it runs only MustAlwaysRun steps.
 * ExecutePostStartups then invokes each listed name on a given instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Collections;
using MelmeTor.Application.Preferences;
using MelmeTor.Extensions;
using MelmeTor.Logging;

namespace MelmeTor.Application
{
    public partial class BootstrapLoader
    {
        public BootstrapLoader(String emergencyFileName = null)
        {
            this.Sequence = new List<Step>();
            this.BlackListedActions = new HashSet<String>();
            this.PostStartupActions = new List<String>();
            this.EmergencyFileName = emergencyFileName;
        }

        private List<Step> Sequence { get; set; }
        private HashSet<String> BlackListedActions { get; set; }
        private List<String> PostStartupActions { get; set; }
        public String EmergencyFileName { get; set; }

        /// <summary>
        /// Adds startup action into the sequence.
        /// </summary>
        public void AddStartup(Action action, ErrorHandling errorHandling, IEnumerable<Type> allowedExceptionTypes = null)
        {
            // EmergencyFileName is copied into the step now, so changing the loader's property
            // later does not affect steps that were already added.
            var step = new Step()
            {
                Action = action,
                ErrorHandling = errorHandling,
                AllowedExceptionTypes = allowedExceptionTypes,
                EmergencyFileName = this.EmergencyFileName,
            };

            this.Sequence.Add(step);
        }

        /// <summary>
        /// Adds black-listed actions and post startup actions specified in preferences.
        /// </summary>
        public void AddPreferences(AppPreferences prefs)
        {
            // Load black list.
            BlackListedActions.AddRange<String>(prefs.Get<String>(("blackListedActions"), String.Empty).SplitByComma());

            // Load post startups.
            this.PostStartupActions.AddRange(prefs.Get<String>(("postStartups"), string.Empty).SplitByComma());
        }

        /// <summary>
        /// Executes bootstrapping sequence.
        /// </summary>
        public void ExecuteSequence()
        {
            // Set by the first failing step whose SaveEmergency returns false; from then on only
            // MustAlwaysRun steps execute. Example: with steps A and B (normal) and C
            // (MustAlwaysRun), if A fails and is not rethrown, B is skipped and C still runs.
            Boolean alreadyFailed = false;

            foreach (var step in this.Sequence)
            {
                // Black-listing of step.
                if (!BlackListedActions.Contains(step.FullName))
                {
                    if (!alreadyFailed || step.ErrorHandling == ErrorHandling.MustAlwaysRun)
                    {
                        try
                        {
                            step.Run();
                        }
                        catch (Exception e)
                        {
                            // A true result stops the whole sequence by rethrowing; false records
                            // the failure and lets the remaining steps be considered.
                            if (step.SaveEmergency(e))
                            {
                                throw e;
                            }
                            else
                            {
                                alreadyFailed = true;
                            }
                        }
                    }
                }
                else
                {
                    Logger.Debug(("Skipping action (blacklisted): ") + step.FullName);
                }
            }
        }

        /// <summary>
        /// Executes post startup actions.
        /// </summary>
        public void ExecutePostStartups(Type type, Object instance)
        {
            // The names come from the postStartups preference read in AddPreferences, in the order
            // they were listed.
            if (PostStartupActions.AnyNotNull())
            {
                Logger.Debug(("Executing post startups ..."));

                foreach (String postStartup in this.PostStartupActions)
                {
                    Execute.Call(() =>
                    {
                        // Each name is looked up on the given type as a method taking no arguments
                        // and invoked on instance, with each call wrapped in its own Execute.Call.
                        type.InvokeMember(postStartup, System.Reflection.BindingFlags.Default | System.Reflection.BindingFlags.InvokeMethod, null, instance, new Object[0]);
                    },
                    Execute.Mode.NeverFailLogExceptions);
                }
            }
        }

        /// <summary>
        /// Single step of the startup sequence.
        /// </summary>
        private sealed partial class Step : IEquatable<Step>
        {
            public String EmergencyFileName { get; set; }
            public Action Action { get; set; }
            public ErrorHandling ErrorHandling { get; set; }
            public IEnumerable<Type> AllowedExceptionTypes { get; set; }

            public override Boolean Equals(Object obj)
            {
                if (obj == null)
                {
                    return false;
                }
                if (!GetType().Equals(obj.GetType()))
                {
                    return false;
                }
                return Equals(obj as Step);
            }

            /// <summary>
            /// Two steps are equal when they wrap equal Action delegates; error handling, exception
            /// types and emergency file name are ignored.
            /// </summary>
            public Boolean Equals(Step other)
            {
                return this.Action.Equals(other.Action);
            }

            public override Int32 GetHashCode()
            {
                return base.GetHashCode();
            }
        }
    }
}
