/*
 * Hooks analytics onto a processor configuration tree when one is created. It walks the
 * ProcessorConfig children of each group and subscribes to changes of each config's enabled flag
 * and level. Each change is tracked as an event that carries the config's warning code and its new
 * value as a string. Every other child of each config is then reported back to Analytics as a
 * newly created object, so any observer for that child's type can attach its own handlers.
 */
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Application.Analytics;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Model;
using MelmeTor.Logging;
using System.ComponentModel;
using MelmeTor.Extensions;
using MelmeTor;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Analytics.Models
{
    public class ObservedProcessorConfigs : ObservedTypeBase
    {
        public ObservedProcessorConfigs(Container container, Analytics analytics) : base(container, analytics, typeof(CalvaTia.Proofing.Rules.ProcessorConfigs))
        {
        }

        public override void ObjectCreated(object target)
        {
            CalvaTia.Proofing.Rules.ProcessorConfigs configs = (CalvaTia.Proofing.Rules.ProcessorConfigs)target;
            // Only configs sitting directly under a ProcessorConfigGroup are reached; a config
            // placed directly under the root, or nested deeper, gets no handlers.
            foreach (CalvaTia.Proofing.Rules.ProcessorConfig config in configs.Children.OfType<CalvaTia.Proofing.Rules.ProcessorConfigGroup>().SelectMany(g => g.Children.OfType<CalvaTia.Proofing.Rules.ProcessorConfig>()))
            {
                // The anonymous delegate captures config, so each handler reports the warning code
                // of its own config, not the last one in the loop.
                config.IsEnabled.PropertyChanged += delegate(object sender, PropertyChangedEventArgs e)
                {
                    Analytics.Track(AnalyticsEventFactory.Create(null, "ProcessorConsigEnabledChanged", new Dictionary<string, string>
                    {
                        {"Id", config.WarningCode},
                        {"Value", config.IsEnabled.Value + ""}
                    }));
                };

                config.Level.PropertyChanged += delegate(object sender, PropertyChangedEventArgs e)
                {
                    Analytics.Track(AnalyticsEventFactory.Create(null, "ProcessorConsigLevelChanged", new Dictionary<string, string>
                    {
                        {"Id", config.WarningCode},
                        {"Value", config.Level.Value + ""}
                    }));
                };

                // WarningLevel children are excluded from this forwarding.
                foreach (var item in config.Children.NotOfType<WarningLevel>())
                {
                    Analytics.OnObjectCreated(this, new ObjectCreatedEventArgs(item));
                }
            }
        }
    }
}
