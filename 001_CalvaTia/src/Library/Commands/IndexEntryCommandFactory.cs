/*
 * Builds the commands offered for a selection of index entries. The entry types of the selection
 * are matched against the Associations table to get an ordered list of command types, and any
 * suppressed types are dropped. Each remaining type is instantiated through the container factory,
 * with the container and the whole selection as arguments. The lookup and filtering happen when
 * Create is called, while the instances are created lazily, each time the result is enumerated.
 */
namespace CalvaTia.Library.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Index;
    using MelmeTor.Extensions;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;

    public partial class IndexEntryCommandFactory : Base
    {
        private HashSet<Type> m_suppressedCommands;
        /// <summary>
        /// Each key is a group of entry types and each value the command types offered for it, in
        /// the order they are created. Keys are searched linearly with IsSameOrEqual rather than
        /// hashed, so the key arrays need no value equality. The TOC-and-Divider key lists the same
        /// agenda commands as TOC alone, but with CommandApplyAgenda first. The last key is a
        /// one-element array holding default(IndexEntryType).
        /// </summary>
        private Dictionary<IEnumerable<IndexEntryType>, List<Type>> Associations = new Dictionary<IEnumerable<IndexEntryType>, List<Type>> {
            {   new[] { IndexEntryType.Slide }, 
                new List<Type> {
                    typeof(CommandInsertSlide),
                    typeof(CommandInsertSlideKeepSourceFormatting),
                    typeof(CommandInsertAllSlidesFromFile),
                    typeof(CommandInsertAllSlidesFromFileKeepSourceFormatting),
                }
            },
            {
                new[] { IndexEntryType.Deck },
                new List<Type> {
                    typeof(CommandInsertAllSlidesFromFile),
                    typeof(CommandInsertAllSlidesFromFileKeepSourceFormatting),
                }
            },
            {   new[] { IndexEntryType.Picture }, 
                new List<Type> {
                    typeof(CommandInsertShape),
                }
            },
            {   new[] { IndexEntryType.Shape }, 
                new List<Type> {
                    typeof(CommandInsertShape),
                }
            },
            {   new[] { IndexEntryType.PowerShape }, 
                new List<Type> {
                    typeof(CommandInsertShape),
                }
            },
            {   new[] { IndexEntryType.TOC }, 
                new List<Type> {
                    typeof(CommandApplyAgendaTOC),
                    typeof(CommandApplyAgendaDividers),
                    typeof(CommandApplyAgenda),
                    typeof(CommandSeparator),
                }
            },
            {   new[] { IndexEntryType.TOC, IndexEntryType.Divider }, 
                new List<Type> {
                    typeof(CommandApplyAgenda),
                    typeof(CommandApplyAgendaTOC),
                    typeof(CommandApplyAgendaDividers),
                    typeof(CommandSeparator),
                }
            },
            {   new[] { IndexEntryType.Divider }, 
                new List<Type> {
                    typeof(CommandApplyAgendaDividers),
                }
            },
            {   new[] { IndexEntryType.Style }, 
                new List<Type> {
                    typeof(CommandInsertShape),
                }
            },
            {   new IndexEntryType[1], 
                new List<Type> {
                    typeof(CommandOpenAsNewPresentation),
                    typeof(CommandApplyTemplateDesign),
                }
            },
        };

        public IndexEntryCommandFactory(Container container) : base(container)
        {
            // Starts empty, so Create returns every associated command until types are added.
            SuppressedCommands = new HashSet<Type>();
        }

        public IEnumerable<CommandBase> Create(IEnumerable<IndexEntry> entries)
        {
            var indexEntryTypes = entries.Select(x => x.Type);
            var commandFactoryTypes = FilterSuppressedCommands(this[indexEntryTypes]);
            // Every command receives the container and the full entries sequence. Because Select
            // is lazy, enumerating the result twice creates new command instances.
            return commandFactoryTypes.Select(x => Container.Factory.CreateByType(x, Container, entries)).Cast<CommandBase>();
        }

        public List<Type> this[IEnumerable<IndexEntryType> types]
        {
            get
            {
                // A selection whose type sequence matches no key throws, since First has no
                // fallback. Repeated types count once, so several slides match the Slide key.
                return Associations.First(x => x.Key.IsSameOrEqual(types)).Value;
            }
        }

        public List<Type> this[IndexEntryType type]
        {
            get
            {
                // Wraps the single type in a one-element array so it goes through the same lookup
                // as a selection; a type that matches no key throws the same way.
                return this[MelmeTor.Extensions.EnumerableUtils.ToScalarArray<IndexEntryType>(type)];
            }
        }

        public IEnumerable<Type> FilterSuppressedCommands(IEnumerable<Type> commands)
        {
            // ToArray fixes the filtered list at call time, so later changes to SuppressedCommands
            // do not alter a result already returned.
            return commands.Where(a => !SuppressedCommands.Contains(a)).ToArray();
        }

        public HashSet<Type> SuppressedCommands
        {
            get
            {
                return m_suppressedCommands;
            }

            set
            {
                m_suppressedCommands = value;
            }
        }
    }
}
