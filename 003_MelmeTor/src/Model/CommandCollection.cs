/*
 * Observable list of commands with lookups by Id, by Type and by generic type, each returning the
 * first match in list order or null. Type lookups also match subclasses, so when two commands
 * derive from the same type only the earlier one is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using MelmeTor.Model.Commands;

namespace MelmeTor.Model
{
    public class CommandCollection : ObservableCollection<CommandBase>
    {
        public CommandCollection() { }
        public CommandCollection(List<CommandBase> list) : base(list) { }
        public CommandCollection(IEnumerable<CommandBase> collection) : base(collection) { }

        public CommandBase this[string id]
        {
            get { return this.FirstOrDefault(i => i.Id == id); }
        }
        public CommandBase this[Type type]
        {
            get { return this.FirstOrDefault(i => (type.IsAssignableFrom(i.GetType()))); }
        }

        public T CommandByType<T>() where T : CommandBase
        {
            return this.FirstOrDefault(i => (typeof(T).IsAssignableFrom(i.GetType()))) as T;
        }
    }
}
