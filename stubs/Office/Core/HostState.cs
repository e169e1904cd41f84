// Stand-in for the host (PowerPoint / Office runtime), not the real interop.
// The stand-in keeps the host's document state in memory as a tree of bags (key -> value, child bag or
// list of bags). The public host objects are views over one bag, or over several (a text range spans
// several runs: it reads the first and writes all). Copies (Duplicate, Copy/Paste) clone bags, and
// SaveAs/Open write and read the bag tree as XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.Office.Core
{
    /// <summary>One object's state: values, child bags and lists of bags.</summary>
    internal sealed class Bag : Dictionary<string, object>
    {
        /// <summary>The views made over this bag (one per view type), so the same host object comes back each time.</summary>
        internal readonly Dictionary<Type, object> Views = new Dictionary<Type, object>();

        internal T ViewOf<T>(Func<T> make) where T : class
        {
            object view;
            return Views.TryGetValue(typeof(T), out view) ? (T)view : make();
        }

        internal Bag Child(string key)
        {
            object value;
            if (!TryGetValue(key, out value))
                this[key] = value = new Bag();
            return (Bag)value;
        }

        internal List<Bag> List(string key)
        {
            object value;
            if (!TryGetValue(key, out value))
                this[key] = value = new List<Bag>();
            return (List<Bag>)value;
        }

        internal Bag Clone()
        {
            var copy = new Bag();
            foreach (var pair in this)
            {
                var bag = pair.Value as Bag;
                var list = pair.Value as List<Bag>;
                copy[pair.Key] = bag != null ? bag.Clone() : list != null ? (object)list.Select(b => b.Clone()).ToList() : pair.Value;
            }
            return copy;
        }

        internal XElement ToXml(string name)
        {
            var element = new XElement(name);
            foreach (var pair in this)
            {
                var bag = pair.Value as Bag;
                var list = pair.Value as List<Bag>;
                if (bag != null)
                    element.Add(bag.ToXml("bag").WithKey(pair.Key));
                else if (list != null)
                    element.Add(new XElement("list", list.Select(b => b.ToXml("bag"))).WithKey(pair.Key));
                else if (pair.Value != null)
                    element.Add(new XElement("value", new XAttribute("type", pair.Value.GetType().FullName),
                        Escape(Text(pair.Value))).WithKey(pair.Key));
            }
            return element;
        }

        private static string Text(object value)
        {
            if (value is float) return ((float)value).ToString("R", CultureInfo.InvariantCulture);
            if (value is double) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            return Convert.ToString(value is Enum ? Convert.ToInt64(value) : value, CultureInfo.InvariantCulture);
        }

        /// <summary>Control characters (paragraph '\r', line break '\v') are written as \uXXXX: XML drops or refuses them.</summary>
        private static string Escape(string text)
        {
            var result = new System.Text.StringBuilder();
            foreach (char c in text)
                result.Append(c == '\\' ? "\\\\" : c < ' ' ? "\\u" + ((int)c).ToString("X4") : c.ToString());
            return result.ToString();
        }

        private static string Unescape(string text)
        {
            return System.Text.RegularExpressions.Regex.Replace(text, @"\\(\\|u([0-9A-F]{4}))",
                m => m.Groups[2].Success ? ((char)Convert.ToInt32(m.Groups[2].Value, 16)).ToString() : "\\");
        }

        internal static Bag FromXml(XElement element)
        {
            var bag = new Bag();
            foreach (var item in element.Elements())
            {
                string key = (string)item.Attribute("key");
                switch (item.Name.LocalName)
                {
                    case "bag": bag[key] = FromXml(item); break;
                    case "list": bag[key] = item.Elements().Select(FromXml).ToList(); break;
                    default:
                        string typeName = (string)item.Attribute("type");
                        Type type = typeof(Bag).Assembly.GetType(typeName) ?? Type.GetType(typeName, true);
                        string text = Unescape(item.Value);
                        bag[key] = type.IsEnum ? Enum.ToObject(type, long.Parse(text, CultureInfo.InvariantCulture))
                                               : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                        break;
                }
            }
            return bag;
        }
    }

    internal static class HostXml
    {
        internal static XElement WithKey(this XElement element, string key)
        {
            element.SetAttributeValue("key", key);
            return element;
        }
    }

    /// <summary>Base of the stand-in's host objects: a view over the bag(s) that hold its state.</summary>
    public abstract class HostObject
    {
        /// <summary>false: the bags to read (the first one answers); true: the bags to write (all of them).</summary>
        internal readonly Func<bool, IList<Bag>> Bags;
        internal readonly object Owner;
        private readonly bool single;

        internal HostObject(Bag bag, object parent)
        {
            Bags = write => new[] { bag };
            Owner = parent;
            single = true;
            bag.Views[GetType()] = this;
        }

        internal HostObject(Func<bool, IList<Bag>> bags, object parent)
        {
            Bags = bags;
            Owner = parent;
        }

        internal Bag State { get { return Bags(false)[0]; } }

        /// <summary>The view over the child bag(s) under key, cached on the child of an object that has one bag.</summary>
        internal T Sub<T>(string key, Func<Func<bool, IList<Bag>>, T> make)
        {
            if (single)
            {
                Bag child = State.Child(key);
                object cached;
                if (child.Views.TryGetValue(typeof(T), out cached)) return (T)cached;
                T view = make(write => new[] { child });
                child.Views[typeof(T)] = view;
                return view;
            }
            return make(write => Bags(write).Select(b => b.Child(key)).ToList());
        }

        protected T Get<T>(T fallback = default(T), [CallerMemberName] string key = null)
        {
            IList<Bag> bags = Bags(false);
            object value;
            if (bags.Count == 0 || !bags[0].TryGetValue(key, out value) || value == null)
                return fallback;
            return To<T>(value);
        }

        protected void Set<T>(T value, [CallerMemberName] string key = null)
        {
            foreach (Bag bag in Bags(true))
                bag[key] = value;
        }

        internal static T To<T>(object value)
        {
            if (value is T) return (T)value;
            Type type = typeof(T);
            if (type.IsEnum) return (T)Enum.ToObject(type, System.Convert.ToInt64(value is bool ? ((bool)value ? -1 : 0) : value));
            if (type == typeof(bool)) return (T)(object)(System.Convert.ToInt64(value) != 0);
            return (T)System.Convert.ChangeType(value is Enum ? System.Convert.ToInt64(value) : value, type, CultureInfo.InvariantCulture);
        }

        internal static COMException Error(string message)
        {
            return new COMException(message, unchecked((int)0x80048240));
        }
    }

    /// <summary>A 1-based host collection over a list of bags.</summary>
    public abstract class HostCollection<T> : IEnumerable where T : class
    {
        internal readonly object Owner;

        internal HostCollection(object parent)
        {
            Owner = parent;
        }

        internal abstract IList<T> Items { get; }

        public int Count { get { return Items.Count; } }

        public IEnumerator GetEnumerator()
        {
            return Items.ToList().GetEnumerator();
        }

        /// <summary>1-based position, or a name where the host also takes names.</summary>
        internal T At(object index)
        {
            IList<T> items = Items;
            string name = index as string;
            if (name != null)
            {
                T found = items.FirstOrDefault(i => string.Equals(NameOf(i), name, StringComparison.OrdinalIgnoreCase));
                if (found == null) throw HostObject.Error("Item " + name + " not found in the collection.");
                return found;
            }
            int position = System.Convert.ToInt32(index, CultureInfo.InvariantCulture);
            if (position < 1 || position > items.Count)
                throw HostObject.Error("Index into the specified collection is out of bounds.");
            return items[position - 1];
        }

        internal virtual string NameOf(T item)
        {
            return null;
        }

        internal static COMException Error(string message)
        {
            return HostObject.Error(message);
        }
    }
}
