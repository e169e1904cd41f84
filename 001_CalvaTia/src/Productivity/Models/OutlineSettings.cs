/*
 * Creates, for the element type T, one chooser per default name/index pair, each stored under a
 * key built from the productivity setting, T's type name and the pair's name. It then turns each
 * chooser into a settings tree node. Subclasses supply the defaults and the candidate values, and
 * Value maps an index back into those values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Alignment;
using CalvaTia.Settings.Models;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Productivity.Models
{
    public abstract class OutlineSettings<T> : ModelBase
    {
        public OutlineSettings(Container container) : base(container)
        {
            // The abstract DefaultPreferences and Values are called here, before the derived
            // constructor body runs, so overrides must not rely on instance state that body sets.
            Preferences = (from nameAndValue in DefaultPreferences()
                          select DocFactory.CreatePrefChooser(
                                                             container
                                                           , Values
                                                           , String.Format(AlignmentConstants.PREFERENCES_KEY_FORMAT_1, Alignment.Alignment.SETTING_PRODUCTIVITY, typeof(T).Name, nameAndValue.Key)
                                                           , nameAndValue.Value
                                                            )).ToArray();
            // This query is never materialized, so CreateChooser runs again each time Settings is
            // enumerated.
            var settings = from preference in Preferences
                           select Container.ComponentByType<Settings.Settings>().CreateChooser(
                                                             (preference.BackingStore as BackingStorePreferences<int>).Key
                                                           , preference as IChooser
                                                           , false
                                                            );

            Settings = settings;
        }

        protected abstract IDictionary<string, int> DefaultPreferences();
        protected abstract IEnumerable<T> Values { get; }

        public T Value(int i)
        {
            return Values.ElementAtOrDefault(i);
        }

        public IEnumerable<DocObjChooser<T>> Preferences { get; set; }
        public IEnumerable<TreeNode> Settings { get; private set; }
    }
}
