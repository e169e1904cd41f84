/*
 * After each run of a matched LoadLibraryPathsJob, tracks one event for each entry in Paths that
 * has a path and is a web path, with the path string under "path". A run with no such entry sends
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Extensions;
using MelmeTor.Model;
using CalvaTia.Library.Jobs;

namespace CalvaTia.Analytics.Models {
	public class ObservedLoadLibraryPathsJob : ObservedTypeBase {
		public ObservedLoadLibraryPathsJob(Container container, Analytics analytics) : base(container, analytics, typeof(LoadLibraryPathsJob)) {}

		public override void ObjectCreated(object target) {
			LoadLibraryPathsJob job = (LoadLibraryPathsJob) target;
			job.AfterRun += (sender, e) => {
				//Send an event for each web path.
				job.Paths.Where(x => x.HasPath() && x.IsWebPath()).Each(x => {
					this.Analytics.Track(AnalyticsEventFactory.Create(this.Type.FullName, new Dictionary<string, string>() {
						{"path", x.Path.Value}
					}));
				});
			};
		}
	}
}
