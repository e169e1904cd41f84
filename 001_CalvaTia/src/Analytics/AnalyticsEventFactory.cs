/*
 * Builds the AnalyticsEvent objects that analytics sends. The identify event carries install,
 * licence, preference and usage-count data, application_active carries the static subset, and
 * named events get an "application_" prefix. CalculateTier and ApplicationLanguage return
 * "UNKNOWN" when a component or value is missing.
 */
using System.Collections.Generic;
using MelmeTor;
using MelmeTor.Application.Analytics;
using MelmeTor.Application.Deployment;
using MelmeTor.Application.Preferences;
using MelmeTor.Extensions;
using MelmeTor.Model;
using CalvaTia.Analytics.Models;

namespace CalvaTia.Analytics {
	public static class AnalyticsEventFactory {
		/// <summary>
		/// Reads the counters from the ObservedCommandCheckAllSlides and ObservedCommandWarningFix
		/// instances in analytics.Types, so the Analytics constructor must have built them first.
		/// Both counters are preference-backed.
		/// </summary>
		public static AnalyticsEvent CreateIdentify(Container container, Analytics analytics) {
			AppPreferences preferences = container.ComponentByType<AppPreferences>();
			PptApi.PptApi pptApi = container.ComponentByType<PptApi.PptApi>();
			// A missing user id gives an empty string, not null.
			string id = preferences.Get(AnalyticsUserId.PREFERENCE_ANALYTICS_USER_ID, string.Empty);
			string tier = CalculateTier(container);
			string lang = ApplicationLanguage(container);

			// When the newsletter preference is unset, it defaults to true in release builds and
			// false in debug builds.
			return new AnalyticsEvent(string.Empty, new Dictionary<string, string>() {
				//Static info, probably tied to the install.
				{AnalyticsUserId.PREFERENCE_ANALYTICS_USER_ID, id},
				{Analytics.PREFERENCE_ANALYTICS_ENABLED, analytics.AnalyticsEnabled.Value + ""},
				{"PowerPoint version", pptApi.PPTVersion + ""},
				{"Windows version", AppInfo.WindowsVersion + ""},
				{"CalvaTia version", AppInfo.CurrentVersion.VersionText},
				{"CalvaTia revision", AppInfo.CurrentVersion.Revision + ""},
				{"CalvaTia release tier", AppInfo.ReleaseTier + ""},
				{"CalvaTia build", (Utils.IsDebug() ? "DEBUG" : "RELEASE")},
				{"PREFERENCE_CONFIGURATION", preferences.Get(Configuration.Configuration.PREFERENCE_CONFIGURATION, string.Empty)},
				{"PREFERENCE_EMAIL ", preferences.Get(AppPreferences.EMAIL_EMAIL, string.Empty)},
				{AppPreferences.EMAIL_NEWSLETTER, preferences.Get(AppPreferences.EMAIL_NEWSLETTER, !Utils.IsDebug()) + ""},
				{"PREFERENCE_APPLICATION_LANGUAGE", tier},
				//Dynamic info, reported after the user has done actions.
				{"no_of_checks", analytics.Types.FirstOfType<ObservedCommandCheckAllSlides>().NumChecks.Value + ""},
				{"no_of_fixes", analytics.Types.FirstOfType<ObservedCommandWarningFix>().NumFixes.Value + ""},
				{"application_language", lang},
				{"order_distinct_root_id", tier}
			});
		}

		/// <summary>
		/// Carries the same static fields as CreateIdentify but leaves out the user id, email,
		/// newsletter and counts; the event name becomes "application_active".
		/// </summary>
		public static AnalyticsEvent CreateActive(Container container) {
			PptApi.PptApi pptApi = container.ComponentByType<PptApi.PptApi>();
			AppPreferences preferences = container.ComponentByType<AppPreferences>();
			return Create("active", new Dictionary<string, string>() {
				//Static info, probably tied to the install.
				{"PowerPoint version", pptApi.PPTVersion + ""},
				{"Windows version", AppInfo.WindowsVersion + ""},
				{"CalvaTia version", AppInfo.CurrentVersion.VersionText},
				{"CalvaTia revision", AppInfo.CurrentVersion.Revision + ""},
				{"CalvaTia release tier", AppInfo.ReleaseTier + ""},
				{"CalvaTia build", (Utils.IsDebug() ? "DEBUG" : "RELEASE")},
				{"PREFERENCE_CONFIGURATION", preferences.Get(Configuration.Configuration.PREFERENCE_CONFIGURATION, string.Empty)}
			});
		}

		/// <summary>
		/// Example: the name "PREFERENCE_ANALYTICS_ENABLED" gives the event name
		/// "application_PREFERENCE_ANALYTICS_ENABLED".
		/// </summary>
		public static AnalyticsEvent Create(string name) {
			return new AnalyticsEvent("application_" + name);
		}

		public static AnalyticsEvent Create(string name, Dictionary<string, string> properties) {
			return new AnalyticsEvent("application_" + name, properties);
		}

		/// <summary>
		/// The name gets the prefix and an underscore; a null prefix is "application".
		/// </summary>
		public static AnalyticsEvent Create(string prefix, string name, Dictionary<string, string> properties) {
			return new AnalyticsEvent((prefix ?? "application") + "_" + name, properties);
		}

		/// <summary>
		/// This is the only overload that passes force; Analytics uses it when the enabled
		/// preference changes.
		/// </summary>
		public static AnalyticsEvent Create(string name, Dictionary<string, string> properties, bool force) {
			return new AnalyticsEvent("application_" + name, properties, force);
		}

		/// <summary>
		/// The flags are checked in a fixed order and the first true one wins, so a serial that is
		/// both offline and online reports OFFLINE. A serial with none of the five flags stays
		/// UNKNOWN, as does a missing Limitations component or serial.
		/// </summary>
		private static string CalculateTier(Container container) {
			string tier = "UNKNOWN";
			Limitations.Limitations limitations = container.ComponentByType<Limitations.Limitations>();
			if (Utils.IsNotNull(limitations) && Utils.IsNotNull(limitations.Serial) && Utils.IsNotNull(limitations.Serial.Value)) {
				if (limitations.Serial.Value.IsOfflineLicense) {
					tier = "OFFLINE";
				} else if (limitations.Serial.Value.IsOnlineLicense) {
					tier = "ONLINE";
				} else if (limitations.Serial.Value.IsTrialExpired) {
					tier = "TRIAL_CONSUMED";
				} else if (limitations.Serial.Value.IsTrialLimitedTime) {
					tier = "TRIAL_TIME";
				} else if (limitations.Serial.Value.IsTrialLimitedActions) {
					tier = "TRIAL_ACTIONS";
				}
			}
			return tier;
		}

		/// <summary>
		/// Returns the language setting's ValueStr, or UNKNOWN when Settings or its
		/// ApplicationLanguage is missing.
		/// </summary>
		public static string ApplicationLanguage(Container container) {
			string appLang = "UNKNOWN";
			Settings.Settings settings = container.ComponentByType<Settings.Settings>();
			if (Utils.IsNotNull(settings) && Utils.IsNotNull(settings.ApplicationLanguage)) {
				appLang = settings.ApplicationLanguage.ValueStr;
			}
			return appLang;
		}
	}
}
