/*
 * Runs an action once a set number of days has passed since a time stored in the app preferences
 * under a given name. Ping compares the current UTC time with that stored time and returns whether
 * the action ran. A repeating timer then stores the current time, which starts the next interval.
 * A one-shot timer stores DateTime.MaxValue, so the elapsed time stays negative and it never fires
 * again.
 */
using System;
using MelmeTor.Application.Preferences;
using MelmeTor.UI;

namespace MelmeTor.Threading
{
    public class InstallationTimer
    {
        private Model.Container mContainer;
        private string mPreferenceName;
        private bool mRepeat;
        private double mIntervalInDays;
        private Action mAction;

        public InstallationTimer(Model.Container container, string preferencesName, double intervalInDays, bool repeat, Action action)
        {
            Container = container;
            PreferenceName = preferencesName;
            Repeat = repeat;
            IntervalInDays = intervalInDays;
            Action = action;
        }

        public Model.Container Container
        {
            get { return mContainer; }
            set { mContainer = value; }
        }

        public string PreferenceName
        {
            get { return mPreferenceName; }
            set { mPreferenceName = value; }
        }

        public bool Repeat
        {
            get { return mRepeat; }
            set { mRepeat = value; }
        }

        public double IntervalInDays
        {
            get { return mIntervalInDays; }
            set { mIntervalInDays = value; }
        }

        public Action Action
        {
            get { return mAction; }
            set { mAction = value; }
        }

        public bool Ping()
        {
            // If 8 days have passed and IntervalInDays is 7, then 8 >= 7 and the action can run.
            // The action is held back while the foreground window is full screen.
            var result = TimeNow.Subtract(TimePreferences).TotalDays >= IntervalInDays && !ScreenUtils.IsForegroundWindowFullScreen();
            if (result)
            {
                // The stamp is written before the action runs, so an action that throws still
                // counts as run.
                if (Repeat)
                    TimePreferences = TimeNow;
                else
                    TimePreferences = DateTime.MaxValue;
                Action.Invoke();
            }

            return result;
        }

        public bool IsActive
        {
            get
            {
                // Only a stored time in the future, such as the DateTime.MaxValue a one-shot timer
                // writes, makes this false, and a repeating timer always reports active.
                return TimeNow.Subtract(TimePreferences).TotalDays >= 0 || Repeat;
            }
        }

        public DateTime TimePreferences
        {
            // TimeNow is passed as the fallback, so a name with no stored value gives an elapsed
            // time of about zero.
            get { return Container.ComponentByType<AppPreferences>().Get(PreferenceName, TimeNow); }
            set { Container.ComponentByType<AppPreferences>().Set(PreferenceName, value); }
        }

        public DateTime TimeNow
        {
            get { return DateTime.UtcNow; } // Do not use DateTime.Now. UTC prevents DST issues
        }
    }
}
