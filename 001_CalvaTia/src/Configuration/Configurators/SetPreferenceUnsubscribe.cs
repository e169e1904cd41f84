using CalvaTia.Limitations;

using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.Configurators
{
    /// <summary>
    /// Sets the Subscribe-preference to 'false' when configured. When unconfigured the preference is removed.
    /// </summary>
    public class SetPreferenceUnsubscribe : SetPreference<bool>
    {
        /// <summary>
        /// Uses the one-value constructor, so unconfigure deletes the subscribe key instead of
        /// writing true.
        /// </summary>
        public SetPreferenceUnsubscribe(Container container)
            : base(container, Limitations.Limitations.PREFERENCE_SUBSCRIBE, false)
        {
        }
    }
}
