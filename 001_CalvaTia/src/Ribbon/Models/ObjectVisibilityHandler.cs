/*
 * Keeps a map from ribbon object id to a visibility function and answers visibility queries by
 * calling that function. Registering an entry stores it under its Id and hooks the trigger model's
 * PropertyChanged event so the function is invoked on each change.
 */
namespace CalvaTia.Ribbon.Models {
    using System;
    using System.Collections.Generic;

    using CalvaTia.Configuration;
    using CalvaTia.Configuration.Configurators;

    using MelmeTor;
    using MelmeTor.Extensions;
    using MelmeTor.Model;

    public class ObjectVisibilityHandler : ModelBase {
        public ObjectVisibilityHandler(Container container, Ribbon ribbon)
            : base(container) {
            Ribbon = ribbon;
            ObjectVisibilityMap = new Dictionary<string, ObjectVisibilityMapEntry>();
        }

        public Ribbon Ribbon { get; set; }

        Dictionary<string, ObjectVisibilityMapEntry> ObjectVisibilityMap { get; set; }

        public virtual void RegisterObjectVisibility(ObjectVisibilityMapEntry entry) {
            // Registering the same id a second time replaces the stored entry.
            ObjectVisibilityMap[entry.Id] = entry;
            entry.Trigger.PropertyChanged += (s, e) => entry.ValueFunc.Invoke();
        }

        public virtual bool IsVisibleObject(string id) {
            // The id must already be registered, because the dictionary indexer throws
            // KeyNotFoundException otherwise. The function is evaluated again on every call.
            return ObjectVisibilityMap[id].ValueFunc();
        }


        public class ObjectVisibilityMapEntry {
            public ObjectVisibilityMapEntry(string id, ModelBase trigger, Func<bool> valueFunc) {
                Id = id;
                Trigger = trigger;
                ValueFunc = valueFunc;
            }

            public string Id { get; set; }
            public ModelBase Trigger { get; set; }
            public Func<bool> ValueFunc { get; set; }
        }
    }
}
