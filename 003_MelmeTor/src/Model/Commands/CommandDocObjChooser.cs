/*
 * Presents a DocObjChooser<T> as a command with one Item per choice, optionally sorted by title
 * text. Each Item refers to its choice by index into the model's Values and Items lists, so names
 * and values are read from the model on demand. Execute stores a T parameter as the model's
 * current value, then refreshes every Item's IsCurrentValue flag, which raises PropertyChanged for
 * bound views. A null parameter is logged and ignored, and a parameter of any other type throws
 * ArgumentException.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using MelmeTor.Logging;
using MelmeTor.Application.Localization;
using MelmeTor.Patterns;

namespace MelmeTor.Model.Commands
{
    public class CommandDocObjChooser<T> : CommandBase
    {
        ReadOnlyCollection<Item> items;
        DocObjChooser<T> model;
        public CommandDocObjChooser(Container container, DocObjChooser<T> docObjChooser, LocalizedText text, bool sortEntries)
            : base(container, text, IconId.Empty)
        {
            ThrowUtils.ThrowIfArgNull(docObjChooser, "docObjChooser");

            Model = docObjChooser;

            // Sorting changes only the order of Items, and each Item keeps its original index.
            // E.g. if "Zoom" is at index 0 and "Auto" at index 1, and the titles sort Auto first,
            // Items holds index 1 then index 0, and each still reads its own value.
            if (sortEntries)
            {
                // The count comes from Values.Count() once, so Items is a fixed list built at
                // construction.
                Items = new ReadOnlyCollection<Item>(Enumerable.Range(0, docObjChooser.Values.Count())
                    .Select(i => new Item(i, this)).OrderBy(i => i.Title.ToString()).ToList());
            }
            else
            {
                Items = new ReadOnlyCollection<Item>(Enumerable.Range(0, docObjChooser.Values.Count())
                    .Select(i => new Item(i, this)).ToList());
            }
        }

        public override void Execute(object parameter)
        {
            if (parameter == null)
            {
                Logger.Debug("{0}: Tried to set value of type {1}Â but param is null.", GetType().Name, typeof(T).Name);
                return;
            }

            // The is-test is also false for null, which is why null is handled first, with a log
            // entry instead of an exception.
            if (parameter is T)
            {
                OnBeforeCommandExecuted();
                Model.ValueT = (T)parameter;
                // Each Item compares itself with the new value, so the previous selection loses
                // its flag and the new one gains it. Every item whose value compares equal is
                // flagged.
                foreach (var item in Items)
                {
                    item.UpdateIsCurrentValue();
                }
                OnAfterCommandExecuted();
            }
            else
            {
                // A rejected parameter raises neither the before nor the after event.
                ThrowUtils.Throw<ArgumentException>("{0}: Invalid type {1}", GetType(), parameter.GetType());
            }
        }

        public ReadOnlyCollection<Item> Items
        {
            get { return items; }
            private set { items = value; }
        }

        public DocObjChooser<T> Model
        {
            get { return model; }
            private set { model = value; }
        }

        /// <summary>
        /// Bindable entry for one choice. It holds only its index and owning command, so Value,
        /// Name, Title and Description are computed on each read.
        /// </summary>
        public class Item : INotifyPropertyChanged
        {
            int valueIndex;
            CommandDocObjChooser<T> command;
            PropertyChangedEventHandler PropertyChangedEvent;
            bool isCurrentValue;

            public Item(int valueIndex, CommandDocObjChooser<T> command)
            {
                ValueIndex = valueIndex;
                Command = command;
                // Runs before any handler can be attached, so no listener sees this first notice.
                UpdateIsCurrentValue();
            }

            int ValueIndex
            {
                get { return valueIndex; }
                set { valueIndex = value; }
            }

            public CommandDocObjChooser<T> Command
            {
                get { return command; }
                private set { command = value; }
            }

            public T Value
            {
                get { return Command.Model.Values[ValueIndex]; }
            }

            public string Name
            {
                get { return Command.Model.Items[ValueIndex]; }
            }

            public LocalizedText Title
            {
                // E.g. a command title id "Zoom" and the name "Fit" give the key "Zoom.Fit".
                get { return new LocalizedText(Command.Title.Id + "." + Name); }
            }

            public LocalizedText Description
            {
                get
                {
                    var descID = Command.Title.Id + ".Description";
                    var loc = Singleton<LocalizationDatabase>.Instance;
                    // A shared "<Id>.Description" text, formatted with the item's title, is used
                    // when the database has it. Otherwise each item looks up its own key, e.g.
                    // "Zoom.Fit.Description".
                    return loc.HasText(descID)
                               ? new LocalizedTextFormatted(descID, Title.ToString())
                               : new LocalizedText(Command.Title.Id + "." + Name + ".Description");
                }
            }

            public event PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    PropertyChangedEventHandler handler = PropertyChangedEvent;
                    PropertyChangedEventHandler assumed;

                    // Lock-free add: combine with the last seen delegate and publish only if the
                    // field still holds it. If another thread changed the field in between, retry
                    // with the value CompareExchange returned.
                    do
                    {
                        assumed = handler;
                        PropertyChangedEventHandler temp = (PropertyChangedEventHandler)Delegate.Combine(assumed, value);
                        handler = System.Threading.Interlocked.CompareExchange(ref PropertyChangedEvent, temp, assumed);
                    } while (handler != assumed);
                }
                remove
                {
                    PropertyChangedEventHandler handler = PropertyChangedEvent;
                    PropertyChangedEventHandler assumed;

                    // Same compare-and-retry loop as add, but with Delegate.Remove.
                    do
                    {
                        assumed = handler;
                        PropertyChangedEventHandler temp = (PropertyChangedEventHandler)Delegate.Remove(assumed, value);
                        handler = System.Threading.Interlocked.CompareExchange(ref PropertyChangedEvent, temp, assumed);
                    } while (handler != assumed);
                }
            }

            public bool IsCurrentValue
            {
                get { return isCurrentValue; }
                set
                {
                    // Raises PropertyChanged on every assignment, even when the flag keeps its
                    // value.
                    isCurrentValue = value;
                    if (PropertyChangedEvent != null) PropertyChangedEvent(this, new PropertyChangedEventArgs("IsCurrentValue"));
                }
            }

            public void UpdateIsCurrentValue()
            {
                IsCurrentValue = Utils.AreEqual(Command.Model.ValueT, this.Value);
            }
        }
    }
}
