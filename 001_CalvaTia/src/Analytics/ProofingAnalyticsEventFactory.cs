/*
 * Builds analytics events for proofing warnings, one per warning. Each event carries the caller's
 * parameters plus the warning's state and the warning code of its processor config.
 */
using MelmeTor.Application.Analytics;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Model;
using System.Collections.Generic;
using System.Linq;

namespace CalvaTia.Analytics
{
	public static class ProofingAnalyticsEventFactory
    {
        public static IEnumerable<AnalyticsEvent> CreateEvents(string name, IEnumerable<WarningNode> warnings, Dictionary<string, string> parameters)
        {
            // Select is lazy, so events are only built when the result is enumerated.
            return warnings.Select(warning => CreateEvent(name, warning, parameters));
        }
        public static AnalyticsEvent CreateEvent(string name, WarningNode warning, Dictionary<string, string> parameters)
        {
            // The parameters are copied, so the caller's dictionary is left unchanged. If it
            // already holds State or Code, the initializer's Add throws.
            return AnalyticsEventFactory.Create(name, new Dictionary<string, string>(parameters)
            {
				{"State", warning.State.Value.ToString()},
				{"Code", warning.CheckProcessor.Config.WarningCode}
			});
        }
    }
}
