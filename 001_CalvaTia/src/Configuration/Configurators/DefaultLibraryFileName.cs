/*
 * Configurator for Agenda that sets the agenda's DefaultAgendaFile to the name given at
 * construction. Unconfigure does nothing, so the value stays set. Equality and hashing depend only
 * on DefaultsName.
 */
namespace CalvaTia.Configuration.Configurators
{
    using System;
    using CalvaTia.Agenda;
    using MelmeTor;
    using MelmeTor.Model;
    using MelmeTor.Model.Configurators;

    public class DefaultLibraryFileName : BaseConfigurator<CalvaTia.Agenda.Agenda>, IEquatable<DefaultLibraryFileName>
    {
        public DefaultLibraryFileName(string defaultsName)
        {
            DefaultsName = defaultsName;
        }

        /// <summary>
        /// Settable, yet it feeds GetHashCode, so it should not change while the instance is held
        /// in a hashed collection.
        /// </summary>
        public string DefaultsName { get; set; }

        protected override void ConfigureImpl(Container container, Agenda target)
        {
            target.DefaultAgendaFile = DefaultsName;
        }

        protected override void UnconfigureImpl(Container container)
        {
        }

        public override int GetHashCode()
        {
            // A null DefaultsName throws here, because GetHashCode is called on it directly.
            return DefaultsName.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DefaultLibraryFileName);
        }

        public bool Equals(DefaultLibraryFileName other)
        {
            return other.IsNotNull() && DefaultsName.AreEqual(other.DefaultsName);
        }
    }
}
