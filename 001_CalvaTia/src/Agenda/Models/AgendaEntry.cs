namespace CalvaTia.Agenda.Models
{
	/// <summary>
	/// One displayed agenda row: texts already formatted plus the numbering and slide targets used
	/// for navigation.
	/// </summary>
	public class AgendaEntry
	{
		private string _name;
		private string _responsible;
		private string _timeSlot;
		private string _duration;

		private int  _sectionNumber;
		private int  _subsectionNumber;
		private bool _hasSlides;
		private bool _hasSubEntries;

		/// <summary>
		/// Slide the entry links to; for an empty section with subsections, the first slide of the
		/// following section.
		/// </summary>
		private int  _pptSlideIndex;
		private int  _pptSectionIndex;
		private bool _isStartingNewAgenda;
		private bool _isFirstSection;

		public AgendaEntry()
		{
		}


		public string Name
		{
			get
			{
				return _name;
			}

			set
			{
				_name = value;
			}
		}

		public string Responsible
		{
			get
			{
				return _responsible;
			}

			set
			{
				_responsible = value;
			}
		}

		public string TimeSlot
		{
			get
			{
				return _timeSlot;
			}

			set
			{
				_timeSlot = value;
			}
		}

		public string Duration
		{
			get
			{
				return _duration;
			}

			set
			{
				_duration = value;
			}
		}

		public int SectionNumber
		{
			get
			{
				return _sectionNumber;
			}

			set
			{
				_sectionNumber = value;
			}
		}

		public int SubsectionNumber
		{
			get
			{
				return _subsectionNumber;
			}

			set
			{
				_subsectionNumber = value;
			}
		}

		public bool HasSlides
		{
			get
			{
				return _hasSlides;
			}

			set
			{
				_hasSlides = value;
			}
		}

		public bool HasSubEntries
		{
			get
			{
				return _hasSubEntries;
			}

			set
			{
				_hasSubEntries = value;
			}
		}

		public int PptSlideIndex
		{
			get
			{
				return _pptSlideIndex;
			}

			set
			{
				_pptSlideIndex = value;
			}
		}

		public int PptSectionIndex
		{
			get
			{
				return _pptSectionIndex;
			}

			set
			{
				_pptSectionIndex = value;
			}
		}

		public bool IsStartingNewAgenda
		{
			get
			{
				return _isStartingNewAgenda;
			}

			set
			{
				_isStartingNewAgenda = value;
			}
		}

		/// <summary>
		/// The name of the agenda the entry belongs to: the name of the section that starts it.
		/// </summary>
		public string AgendaName { get; set; }

		/// <summary>
		/// The section the entry was made from.
		/// </summary>
		public Section Section { get; set; }

		/// <summary>
		/// The entry's depth in the numbering: its section number.
		/// </summary>
		public int Depth
		{
			get { return SectionNumber; }
		}

		public bool HasSubSections
		{
			get { return HasSubEntries; }
		}

		/// <summary>
		/// Where the entry starts in the presentation: the index of its slide.
		/// </summary>
		public int Start
		{
			get { return PptSlideIndex; }
		}

		public bool IsFirstSection
		{
			get
			{
				return _isFirstSection;
			}

			set
			{
				_isFirstSection = value;
			}
		}

		/// <summary>
		/// Subsection number 0 marks a main section; for example, "2.0" is main and "2.1" is its
		/// first subsection.
		/// </summary>
		public bool IsMainSection
		{
			get
			{
				return SubsectionNumber == 0;
			}
		}

		public override string ToString()
		{
			// Prints as "number.subnumber", such as "3.1", for debugging.
			return string.Format( "{0}.{1} Name = '{2}' IsStartingNewAgenda=[{3}]", SectionNumber, SubsectionNumber, Name,
			                      IsStartingNewAgenda );
		}
	}
}
