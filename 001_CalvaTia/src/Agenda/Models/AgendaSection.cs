/*
 * Holds one agenda section's editable values as observable document objects and converts them to
 * and from a SectionName. The two-argument constructor creates every value in the given container
 * and subscribes to changes of Settings and IsFirstSection, both of which re-run
 * UpdateVisibilities so the visibility flags follow the active columns. FromSectionName loads the
 * values and ToSectionName writes them back. ToSectionName keeps Start and Duration only when
 * their visibility flags are set, so those flags must reflect current settings before it is
 * called.
 */
using System;
using MelmeTor.Model;
using Microsoft.Office.Interop.PowerPoint;
using System.ComponentModel;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Agenda.Models
{
    public class AgendaSection : ModelBase
    {
        /// <summary>
        /// Leaves every DocObj property null, so UpdateVisibilities and the conversion methods need
        /// the properties assigned first.
        /// </summary>
        public AgendaSection() { }

        public AgendaSection(Container container, AgendaSettings settings) : base(container)
        {
            Settings = new DocObj<AgendaSettings>(container, settings);
            Settings.PropertyChanged += SettingsOnPropertyChanged;

            IsFirstSection = new DocObj<bool>(container);
            IsFirstSection.PropertyChanged += IsFirstSectionOnPropertyChanged;
            Name = DocFactory.CreateDoc(container, string.Empty, typeof (AgendaSection), () => Name);
            IsSubsection = DocFactory.CreateDoc(container, false, typeof (AgendaSection), () => IsSubsection);
            IsStartingNewAgenda = DocFactory.CreateDoc(container, false, typeof(AgendaSection), () => IsStartingNewAgenda);
            IsStartingNewAgendaEnabled = new DocObj<bool>(container);
            Responsible = DocFactory.CreateDoc(container, string.Empty, typeof(AgendaSection), () => Responsible);
            IsResponsibleVisible = new DocObj<bool>(container);
            Start = DocFactory.CreateDoc(container, SectionName.DEFAULT_START, typeof(AgendaSection), () => Start);
            IsStartVisible = new DocObj<bool>(container);
            Duration = DocFactory.CreateDoc(container, SectionName.DEFAULT_DURATION, typeof(AgendaSection), () => Duration);
            IsDurationVisible = new DocObj<bool>(container);
            IsDurationEditable = new DocObj<bool>(container);
            IsSetStartTimeVisible = new DocObj<bool>(container);
            IsValid = new DocObj<bool>(container);
            IsNameFocused = new DocObj<bool>(container, true);
            // Shares the command collection of the AgendaDocument component found in the same
            // container instead of creating its own.
            Commands = Container.ComponentByType<AgendaDocument>().Commands;
            // Runs last because it writes to the visibility flags, which must already exist at
            // this point.
            UpdateVisibilities();
        }

        public CommandCollection Commands { get; set; }

        public int PptSectionIndex { get; set; }

        public DocObj<AgendaSettings> Settings { get; private set; }

        public DocObj<string> Name { get; set; }

        public DocObj<bool> IsNameFocused { get; set; }

        public DocObj<bool> IsFirstSection { get; set; }

        public DocObj<bool> IsSubsection { get; set; }

        public DocObj<bool> IsStartingNewAgenda { get; set; }

        public DocObj<bool> IsStartingNewAgendaEnabled { get; set; }

        public DocObj<bool> IsValid { get; set; }

        public DocObj<string> Responsible { get; set; }

        public DocObj<bool> IsResponsibleVisible { get; set; }

        public DocObj<DateTime> Start { get; set; }

        public DocObj<bool> IsStartVisible { get; set; }
        public DocObj<TimeSpan> Duration { get; set; }
        public DocObj<bool> IsDurationVisible { get; set; }
        public DocObj<bool> IsDurationEditable { get; set; }

        public DocObj<bool> IsSetStartTimeVisible { get; set; }

        /// <summary>
        /// Virtual, so a derived section can add its own rules. Example: with TIMESLOT active, the
        /// first section shows Start and hides Duration and the set-start-time control, while a
        /// later section shows both of those and hides Start. With only DURATION active, a later
        /// section shows Duration alone. Responsible depends only on the RESPONSIBLE column.
        /// </summary>
        public virtual void UpdateVisibilities()
        {
            IsResponsibleVisible.Value = Settings.Value.IsActiveByField(Fields.RESPONSIBLE).Value;
            IsStartVisible.Value = IsFirstSection.Value && Settings.Value.IsActiveByField(Fields.TIMESLOT).Value;
            IsDurationVisible.Value =
                !IsFirstSection.Value &&
                (
                    Settings.Value.IsActiveByField(Fields.TIMESLOT).Value
                    || Settings.Value.IsActiveByField(Fields.DURATION).Value
                );
            IsSetStartTimeVisible.Value = !IsFirstSection.Value && Settings.Value.IsActiveByField(Fields.TIMESLOT).Value;
        }

        public void FromSectionName(SectionName name)
        {
            Name.Value = name.Name;
            IsSubsection.Value = name.IsSubsection;
            IsFirstSection.Value = name.IsFirstSection;
            Responsible.Value = name.Responsible;
            IsStartingNewAgenda.Value = name.IsStartingNewAgenda;
            // The first section can never start a new agenda. This flag is set only here and does
            // not follow later changes to IsFirstSection.
            IsStartingNewAgendaEnabled.Value = !name.IsFirstSection;
            // Missing Start or Duration keep their current values, which are the SectionName
            // defaults after construction.
            if (name.Start.HasValue)
            {
                Start.Value = name.Start.Value;
            }
            if (name.Duration.HasValue)
            {
                Duration.Value = name.Duration.Value;
            }
        }

        public SectionName ToSectionName()
        {
            var name = new SectionName();
            name.IsFirstSection = IsFirstSection.Value;
            name.IsSubsection = IsSubsection.Value;
            name.IsStartingNewAgenda = IsStartingNewAgenda.Value;
            name.Name = Name.Value;
            name.Responsible = Responsible.Value;
            // Start is written only for the first section with TIMESLOT active, and Duration only
            // for later sections; otherwise SectionName keeps its own default.
            if (IsStartVisible.Value)
            {
                name.Start = Start.Value;
            }
            if (IsDurationVisible.Value)
            {
                name.Duration = Duration.Value;
            }
            return name;
        }

        public void RequestKeyboardFocus()
        {
            // Passes through false before true, so listeners that react to a change see true again
            // even when the value was already true.
            IsNameFocused.Value = false;
            IsNameFocused.Value = true;
        }

        void SettingsOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateVisibilities();
        }

        void IsFirstSectionOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateVisibilities();
        }
    }
}
