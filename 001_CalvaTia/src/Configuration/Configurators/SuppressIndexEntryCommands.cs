/*
 * Adds a set of index entry command types to the suppressed list of the index entry command
 * factory. The types come in as params, limited by attribute to index entry command types.
 * Configuring appends all of them to the factory's SuppressedCommands.
 */
using System;
using System.Collections.Generic;
using CalvaTia.Library.Commands;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.Configurators
{
	public class SuppressIndexEntryCommands : BaseConfigurator<IndexEntryCommandFactory>, IEquatable<SuppressIndexEntryCommands>
	{
		private IEnumerable<Type> suppressedCommands;

		public SuppressIndexEntryCommands([AllowedTypes(typeof(IndexEntryCommand))] params Type[] commands)
		{
			SuppressedCommands = commands;
		}

		public IEnumerable<Type> SuppressedCommands
		{
			get
			{
				return suppressedCommands;
			}
			set
			{
				suppressedCommands = value;
			}
		}

		protected override void ConfigureImpl(Container container, IndexEntryCommandFactory target)
		{
			target.SuppressedCommands.AddRange(SuppressedCommands);
		}

		protected override void UnconfigureImpl(Container container)
		{
		}

		public override int GetHashCode()
		{
			return SuppressedCommands.GetHashCode();
		}

		public override bool Equals([Clean]Object obj)
		{
			return Equals(obj as SuppressIndexEntryCommands);
		}

		public bool Equals(SuppressIndexEntryCommands other)
		{
			// Utils.AreEqual decides equality on the two stored type sequences, while the hash
			// code comes from the stored sequence object itself.
			return Utils.IsNotNull(other) && Utils.AreEqual(SuppressedCommands, other.SuppressedCommands);
		}
	}
}
