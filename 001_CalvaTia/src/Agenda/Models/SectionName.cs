/*
 * Models one agenda section heading written as "prefix name | responsible | time", parsing it in
 * the constructor and writing it back in ToString. A leading "+ " marks a section that starts a
 * new agenda, and a leading "- " marks a subsection. The first section's metadata is a time of
 * day, while later sections carry a duration in minutes; both are read and written through the two
 * shared converters. Defaults fill in a missing start or duration for scheduling, and equality and
 * hashing use the same set of fields.
 */
using System;
using System.Linq;
using System.Text;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.UI.Converter;
using CalvaTia.Common.UI.Converters;
using IValueConverter = MelmeTor.Application.Preferences.PreferencesRegistry.IValueConverter;
using MelmeTor.UI.Converter;
using System.Globalization;

namespace CalvaTia.Agenda.Models
{
	public class SectionName : IEquatable<SectionName>
	{
		public static readonly char NEW_AGENDA_PREFIX_CHAR = '+';
		public static readonly char[] NEW_AGENDA_PREFIX_CHARS = new char[] { NEW_AGENDA_PREFIX_CHAR, ' ' };
		public static readonly string NEW_AGENDA_PREFIX = NEW_AGENDA_PREFIX_CHAR + " ";
		public static readonly char SUBSECTION_PREFIX_CHAR = '-';
		public static readonly char[] SUBSECTION_PREFIX_CHARS = new char[] { SUBSECTION_PREFIX_CHAR, ' ' };
		public static readonly string SUBSECTION_PREFIX = SUBSECTION_PREFIX_CHAR + " ";

		public static readonly char SEPARATOR_CHAR = '|';
		public static readonly string SEPARATOR = " "+SEPARATOR_CHAR + " ";

		/// <summary>
		/// 09:00 on the minimum date, used by StartOrDefault when no start was parsed.
		/// </summary>
		public static readonly DateTime DEFAULT_START = DateTime.MinValue.Add(new TimeSpan(9, 0, 0));
		public static readonly TimeSpan DEFAULT_DURATION = new TimeSpan(0, 15, 0);
		public static readonly string DURATION_SUFFIX = "min";

		public static IValueConverter DAYTIME_CONVERTER = new TimeOfDayToStringConverter();
		public static IValueConverter MINUTES_CONVERTER = new TimeSpanToStringMinutesConverter();

		public SectionName() {
			IsSubsection = false;
			Name = String.Empty;
			Responsible = String.Empty;
			Duration = null;
		}
		/// <summary>
		/// The first section always counts as starting a new agenda. With parse false, the whole
		/// string, prefixes included, becomes Name.
		/// </summary>
		public SectionName(string name, bool isFirstSection, bool parse) : this() {
			IsFirstSection = isFirstSection;
			IsStartingNewAgenda =  name.StartsWith(NEW_AGENDA_PREFIX) || IsFirstSection;
			IsSubsection =  name.StartsWith(SUBSECTION_PREFIX);
			if (parse) {
				// The prefix checks need the two-character prefix, but TrimStart strips any run of
				// those characters, first '+' and spaces, then '-' and spaces. For example, "-
				// Budget | Team | 10min" gives ["Budget", "Team", "10min"].
				String[] rest = name.TrimStart(NEW_AGENDA_PREFIX_CHARS).TrimStart(SUBSECTION_PREFIX_CHARS).Split(SEPARATOR_CHAR).Select(s => s.Trim()).ToArray();
				if(rest.Any()) { 
					Name = rest.First();
				}
				// With two parts, the second is tried as time or duration first and becomes
				// Responsible only if the converter yields null. With three parts, the order is
				// fixed. With more than three, only Name is kept.
				if (rest.Length == 2) {
					if (!ParseTimeAndDuration(rest.Second())) {
						ParseResponsible(rest.Second());
					}

				} else if (rest.Length == 3) {
					ParseResponsible(rest.Second());
					ParseTimeAndDuration(rest.Third());
				}
			} else {
				Name = name;
			}
		}

		private void ParseResponsible(string responsible) {
			Responsible = responsible;
		}

		/// <summary>
		/// Whichever value is filled is chosen by IsFirstSection, so the same text means a start
		/// time for the first section and a duration for any other.
		/// </summary>
		private bool ParseTimeAndDuration(String v) {
			if (IsFirstSection) {
				Start = (DateTime?)DAYTIME_CONVERTER.ConvertBack(v, null, null, CultureInfo.InvariantCulture);
				return Start != null;
			} else {
				Duration = (TimeSpan?)MINUTES_CONVERTER.ConvertBack(v, null, DURATION_SUFFIX, CultureInfo.InvariantCulture);
				return Duration != null;
			}
		}

		///<summary>First metadata just contains the time of day, 
		/// second and later metadata contain duration of a a slot
		///</summary>
		public bool IsFirstSection { get; set; }
		public bool IsSubsection { get; set; }
		public bool IsStartingNewAgenda { get; set; }
		public String Name { get; set; }
		public String Responsible { get; set; }
		public DateTime? Start { get; set; }
		public TimeSpan? Duration { get; set; }
		
		/// <summary>
		/// True when the name begins with a number, as in "2 Results" or "2.1 Costs".
		/// </summary>
		public bool IsNumber
		{
			get { return !String.IsNullOrEmpty(Name) && Char.IsDigit(Name[0]); }
		}

		/// <summary>
		/// The number the name begins with ("2.1 Costs" gives 2); -1 when it begins with none.
		/// </summary>
		public int Number
		{
			// Take(9) keeps at most nine digits, so int.Parse cannot overflow; "1234567890 X"
			// gives 123456789.
			get { return IsNumber ? int.Parse(new string(Name.TakeWhile(Char.IsDigit).Take(9).ToArray()), CultureInfo.InvariantCulture) : -1; }
		}

		public DateTime StartOrDefault()
		{
			return Start??DEFAULT_START;
		}

		public TimeSpan DurationOrDefault()
		{
			// A section starting a new agenda takes no time; any other uses its parsed duration or
			// 15 minutes.
			return IsStartingNewAgenda ? TimeSpan.Zero : Duration ?? DEFAULT_DURATION;
		}
		
		public override String ToString()
		{
			var sb = new StringBuilder();
			// The new agenda prefix wins, so a section flagged as both is written with "+ " only.
			if (IsStartingNewAgenda)
				sb.Append(NEW_AGENDA_PREFIX);
			else if (IsSubsection)
				sb.Append(SUBSECTION_PREFIX);

			sb.Append(Name);
			if (!String.IsNullOrEmpty(Responsible)) {
				sb.AppendPrefixed(SEPARATOR, Responsible);
			}

			// Mirrors ParseTimeAndDuration, so a null value is simply omitted rather than written
			// empty.
			if (IsFirstSection) {
				if (Start != null) {
					sb.AppendPrefixed(SEPARATOR, StartToString(Start.Value));
				}
			} else {
				if (Duration != null) {
					sb.AppendPrefixed(SEPARATOR, DurationToString(Duration.Value));
				}
			}
			return sb.ToString();
		}

		public static string TimeSlotToString(DateTime start, TimeSpan duration) { 
			// Formats both ends with the daytime converter; a 09:00 start with 15 minutes gives
			// the formatted 09:00 and 09:15 joined by " - ".
			return StartToString(start)+" - "+StartToString(start.Add(duration));
		}

		public static String StartToString(DateTime start) {
			return DAYTIME_CONVERTER.Convert(start, null, null, CultureInfo.InvariantCulture) as String;
		}
		public static String DurationToString(TimeSpan duration) {

			return MINUTES_CONVERTER.Convert(duration, null, DURATION_SUFFIX, CultureInfo.InvariantCulture) as String;
		}

		public override bool Equals(object obj) {
			return Equals(obj as SectionName);
		}

		public bool Equals(SectionName other) {
			return 
				other.IsNotNull() 
				&& IsFirstSection.AreEqual(other.IsFirstSection)
				&& IsSubsection.AreEqual(other.IsSubsection)
				&& Name.AreEqual(other.Name)
				&& Responsible.AreEqual(other.Responsible)
				&& Start.AreEqual(other.Start)
				&& Duration.AreEqual(other.Duration);
		}

		/// <summary>
		/// XORs the same fields Equals compares, so equal sections always hash alike.
		/// </summary>
		public override int GetHashCode() {
			return
				IsFirstSection.SafeGetHashCode()
				^ IsSubsection.SafeGetHashCode()
				^ Name.SafeGetHashCode()
				^ Responsible.SafeGetHashCode()
				^ Start.SafeGetHashCode()
				^ Duration.SafeGetHashCode();
		}
	}
}
