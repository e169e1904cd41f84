/*
 * Holds a selection as an integer index into two parallel lists, display texts and values of T,
 * where position i in Items names position i in Values. The index can also be read or set by text
 * (ignoring case), by value or by runtime type; -1 means nothing chosen and -2 means several. Each
 * change of the index also raises notifications for ValueStr and ValueT. Next and Prev step the
 * index round in a cycle, and lazily built commands call them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model.Commands;

namespace MelmeTor.Model
{
	public class DocObjChooser<T> : DocObj<int>, IChooser
	{
		/// <summary>
		/// Index sentinels; IsUndefined also treats any index at or past the item count as
		/// undefined.
		/// </summary>
		public static readonly int undefined = -1;
		public static readonly int multiple = -2;

		ObservableCollection<string> _items;
		ObservableCollection<T> _values;
		ICommand _nextCommand;
		ICommand _prevCommand;

		/// <summary>
		/// Makes one item per enum member, with its ToString name as text; GetEnumValues throws if
		/// T is not an enum.
		/// </summary>
		public static DocObjChooser<T> CreateFromEnum(Container container)
		{
			return new DocObjChooser<T>(container, typeof(T).GetEnumValues().Cast<T>().Select(x => new KeyValuePair<string, T>(x.ToString(), x)));
		}

		public DocObjChooser(Container container)
			: base(container)
		{
			InitialItems = Enumerable.Empty<KeyValuePair<string, T>>();
		}

		/// <summary>
		/// Texts come from SafeToString of each value, so both lists have the same length.
		/// </summary>
		public DocObjChooser(Container container, IEnumerable<T> items)
			: this(container, items.Select(x => new KeyValuePair<string, T>(x.SafeToString(), x)))
		{
		}

		public DocObjChooser(Container container, IEnumerable<T> items, int defaultValue)
			: this(container, items)
		{
			Value = defaultValue;
		}

		/// <summary>
		/// A null default is skipped; a default missing from the list sets the index to undefined
		/// through TryValueT instead of throwing.
		/// </summary>
		public DocObjChooser(Container container, IEnumerable<T> items, T defaultValueT)
			: this(container, items)
		{
			if (defaultValueT.IsNotNull())
				TryValueT = defaultValueT;
		}

		public DocObjChooser(Container container, IEnumerable<KeyValuePair<string, T>> items)
			: base(container)
		{
			InitialItems = items;
		}

		/// <summary>
		/// The chained constructor sets empty lists, which are then replaced with the given items.
		/// </summary>
		public DocObjChooser(Container container, IEnumerable<KeyValuePair<string, T>> items, IBackingStore<int> backingStore)
			: this(container, backingStore)
		{
			InitialItems = items;
		}

		public DocObjChooser(Container container, IBackingStore<int> backingStore)
			: base(container, backingStore)
		{
			InitialItems = Enumerable.Empty<KeyValuePair<string, T>>();
		}

		public Dictionary<string, T> ToDictionary()
		{
			// Pairs texts with values by position; repeated texts make ToDictionary throw on the
			// duplicate key.
			return _items.Pair(_values, (a, b) => new KeyValuePair<string, T>(a, b)).ToDictionary(x => x.Key, x => x.Value);
		}

		public void Add(string text, T value)
		{
			// Both lists must grow together to keep indices aligned; the current index is left as
			// it is.
			_items.Add(text);
			_values.Add(value);
		}

		public void Clear()
		{
			Value = undefined;
			
			_items.Clear();
			_values.Clear();
		}

		void OnCommandNext()
		{
			Next();
		}

		void OnCommandPrev()
		{
			Prev();
		}

		public IEnumerable<KeyValuePair<string, T>> InitialItems
		{
			set
			{
				// New collection instances are made, so references taken earlier from Items or
				// Values keep the old lists; the index is not changed.
				_items = new ObservableCollection<string>(value.Select(x => x.Key).ToList());
				_values = new ObservableCollection<T>(value.Select(x => x.Value).ToList());
			}
		}

		public ObservableCollection<string> Items
		{
			get
			{
				return _items;
			}
		}

		/// <summary>
		/// The item texts, under the name some callers use.
		/// </summary>
		public ObservableCollection<string> ModelList
		{
			get { return Items; }
		}

		public ObservableCollection<T> Values
		{
			get
			{
				return _values;
			}
		}

		public string ValueStr
		{
			get
			{
				// Example: index 1 with items A and B gives "B"; -1 or an index at or past the
				// count gives an empty string, and -2 gives MULTIPLE.
				return IsUndefined ? String.Empty : IsMultiple ? "MULTIPLE" : _items[Value];
			}
			set
			{
				// ContainsStr and IndexOf both ignore case, so "b" selects the item "B"; with
				// repeated texts the first match wins.
				if (!ContainsStr(value))
					throw new Exception("Value not in range");

				Value = _items.IndexOf(value, StringComparer.InvariantCultureIgnoreCase);
			}
		}

		public string TryValueStr
		{
			set
			{
				// Unlike ValueStr, an unknown text clears the selection instead of throwing.
				if (ContainsStr(value))
					ValueStr = value;
				else
					Value = undefined; // reset 
			}
		}

		public T ValueT
		{
			get
			{
				int x = Value;
				// Indices outside the list, including both sentinels, read as default(T).
				return x < 0 || x > _values.Count() - 1 ? default(T) : _values[x];
			}

			set
			{
				if (!ContainsT(value))
					throw new Exception("Value not in range");

				try
				{
					// With duplicate values, IndexOf picks the first occurrence.
					Value = _values.IndexOf(value);
				}
				catch (NotSupportedException)
				{
				}
			}
		}

		public Type ValueByType
		{
			get
			{
				// Null unless a single item is chosen; otherwise the runtime type of the chosen
				// value.
				return IsDefined ? ValueT.GetType() : null;
			}

			set
			{
				if (!ContainsType(value))
					ThrowUtils.Throw<InvalidOperationException>("Value not in range");

				// Matches exact runtime types only, so subclasses do not match; Single throws if
				// two values share the type.
				Value = _values.IndexOf(_values.Single(x => x.GetType() == value));
			}
		}

		public T TryValueT
		{
			set
			{
				if (ContainsT(value))
					ValueT = value;
				else
					Value = undefined; // reset 
			}
		}

		public bool ContainsStr(string value)
		{
			return _items.Contains(value, StringComparer.InvariantCultureIgnoreCase);
		}

		public bool ContainsT(T value)
		{
			return _values.Contains(value);
		}

		public bool ContainsType(Type value)
		{
			return _values.Any(x => x.GetType() == value);
		}

		public bool IsUndefined
		{
			get
			{
				// A null item list or an index at or past its end also counts as undefined, so an
				// index left behind after Clear reads as empty.
				return _items == null || Value == undefined || Value >= _items.Count();
			}
		}

		public bool IsMultiple
		{
			get
			{
				return Value == multiple;
			}
		}

		public bool IsDefined
		{
			get
			{
				return !IsUndefined && !IsMultiple;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				// A chooser is read-only exactly when its backing store is.
				return BackingStore.IsReadOnly;
			}
		}

		public ICommand CommandNext
		{
			get
			{
				// Built on first use and cached, so later calls return the same command.
				if (_nextCommand == null)
					_nextCommand = new Factory().CreateCallback(Container, OnCommandNext, new LocalizedText("SelectNextItem"));

				return _nextCommand;
			}
		}

		public ICommand CommandPrev
		{
			get
			{
				if (_prevCommand == null)
					_prevCommand = new Factory().CreateCallback(Container, OnCommandPrev, new LocalizedText("SelectPrevItem"));

				return _prevCommand;
			}
		}

		public void Next()
		{
			// Wraps from the last item back to 0; from undefined (-1) the increment lands on 0.
			if (Value == _items.Count - 1)
				Value = 0;
			else
				++Value;
		}

		public void Prev()
		{
			// Any index at or below 0, both sentinels included, wraps to the last item; with no
			// items this gives -1, which is undefined.
			if (Value <= 0)
				Value = _items.Count - 1;
			else
				--Value;
		}

		protected override void InternalNotifyPropertyChanged(string propertyName)
		{
			base.InternalNotifyPropertyChanged(propertyName);

			// ValueStr and ValueT derive from Value, so each Value change is raised again under
			// their names; the recursion stops because those names differ from Value.
			if (propertyName == DocObjConsts.PROPERTY_NAME_VALUE)
			{
				InternalNotifyPropertyChanged(DocObjConsts.PROPERTY_NAME_VALUE_STR);
				InternalNotifyPropertyChanged(DocObjConsts.PROPERTY_NAME_VALUE_T);
			}
		}

		protected override void InternalNotifyPropertyChanged(string propertyName, object valueOld, object valueNew)
		{
			base.InternalNotifyPropertyChanged(propertyName, valueOld, valueNew);

			if (propertyName == DocObjConsts.PROPERTY_NAME_VALUE)
			{
				InternalNotifyPropertyChanged(DocObjConsts.PROPERTY_NAME_VALUE_STR, valueOld, valueNew);
				InternalNotifyPropertyChanged(DocObjConsts.PROPERTY_NAME_VALUE_T, valueOld, valueNew);
			}
		}
	}
}
