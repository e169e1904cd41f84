/*
 * Static helpers that build doc models tied to a container: transaction guards, preference-backed
 * docs, enums, sliders, choosers and annotated plain docs. The preference helpers first create a
 * backing store and wrap it in the doc. When asked, they also register the doc with that store so
 * that later preference changes reach it; DestroyPref removes that registration. Preference keys
 * are either passed in directly or derived from a type through TypeToNamespace. Chooser items pair
 * a display string with each value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Os;
using MelmeTor.Patterns;
using MelmeTor.Model;
using MelmeTor.Threading;


namespace MelmeTor.Model {
    // integrates static methods for convenient creation of data models
    public static class DocFactory {
        // return a transaction which ends when the returned object is disposed
        // see DocObjScopeGuard for example
        public static IDisposable CreateTransaction(DocObj<int> model) {
            // The int overload uses a numeric guard, while the bool overloads below share the
            // generic guard.
            return new DocObjScopeGuardNumeric(model);
        }

        // return a transaction which ends when the returned object is disposed
        // see DocObjScopeGuard for example
        public static IDisposable CreateTransaction(AtomicCounter counter) {
            return new DocObjScopeGuardCounter(counter);
        }
        
        // return a transaction which ends when the returned object is disposed
        // see DocObjScopeGuard for example
        public static IDisposable CreateTransaction(DocObj<bool> model) {
            return new DocObjScopeGuard<bool>(model);
        }

        // return a transaction which ends when the returned object is desposed,
        // after creation the doc gets b value parameter. After desctruction of this
        // transaction object the value switches back to default.
        public static IDisposable CreateTransaction(DocObj<bool> model, bool value) {
            return new DocObjScopeGuard<bool>(model, value);
        }
        
        public static DocObj<T> CreatePref<T>(Container container, string key, T defaultValue) {
            // By default, a missing preference is not created and the doc is not registered for
            // preference change notices.
            return CreatePref(container, key, defaultValue, false, false);
        }

        public static DocObj<T> CreatePref<T>(Container container, string key, T defaultValue, 
            bool createIfNonExisting, bool preferenceMightChange)
        {
            // The store is built before the doc so that it can be passed to the doc constructor
            // and, if needed, registered with the doc afterwards.
            var bs = new BackingStorePreferences<T>(container, key, defaultValue, createIfNonExisting);
            var doc = new DocObj<T>(container, bs);
            doc.Container = container;
            // Registration happens only on request. Docs registered here should later be released
            // with DestroyPref, which casts the store back to BackingStorePreferences.
            if (preferenceMightChange)
            {
                bs.NotifyWhenPreferencesChanges(doc);
            }
            return doc;
        }

        public static DocObj<T> CreatePref<T>(Container container, string name,
            T defaultValue, Func<string, T> parseFunc)
        {
            // In this parsing variant, the store receives parseFunc to turn a string into T. There
            // is no change registration, and Container is not assigned a second time.
            return new DocObj<T>(container, new BackingStoreParsePreferences<T>(
                container, name, defaultValue, parseFunc));
        }

        public static DocEnum<T> CreatePrefEnum<T>(Container container, string key, T defaultValue) where T : struct, IConvertible {
            return CreatePrefEnum(container, key, defaultValue, false, false);
        }

        public static DocEnum<T> CreatePrefEnum<T>(Container container, string key, T defaultValue,
            bool createIfNonExisting, bool preferenceMightChange)
            where T : struct, IConvertible
        {
            var bs = new BackingStorePreferencesEnum<T>(container, key, defaultValue, createIfNonExisting);
            // DocEnum throws ArgumentException from its constructor when T is not an enum, even
            // though the constraint only requires struct and IConvertible.
            var doc = new DocEnum<T>(container, bs);
            doc.Container = container;
            if (preferenceMightChange)
            {
                bs.NotifyWhenPreferencesChanges(doc);
            }
            return doc;
        }

        // create a doc slider
        public static DocSlider CreateMemorySlider(Container container, string key, int min, int max, int defaultValue) {
            // A memory backing store is used instead of a preference one, and it is seeded with
            // defaultValue before the slider is built.
            var backingStore = new BackingStoreMemory<int>();
            backingStore.Value = defaultValue;

         	// The description key is the key followed by "Description" with no separator; for
         	// example, key "Zoom" gives "ZoomDescription". No title is set.
         	return new DocSlider(container,min, max, backingStore) {
                Container = container,                             
                Annotation = new Annotation {
                    Description = new LocalizedText(key + "Description")
                }
            };
        }

         // create a doc slider
        public static DocSlider CreatePrefSlider(Container container, string key, int min, 
            int max, int defaultValue) {
            // This uses the same defaults as CreatePref: a missing preference is not created, and
            // there is no change registration.
            return CreatePrefSlider(container, key, min, max, defaultValue, false, false);
        }

        // create a doc slider
        public static DocSlider CreatePrefSlider(Container container, string key, int min, int max, int defaultValue,
            bool createIfNonExisting, bool preferenceMightChange) 
        {
            var bs = new BackingStorePreferences<int>(container, key, defaultValue, 
                createIfNonExisting);
         	// This is the preference counterpart of CreateMemorySlider, with the same description
         	// key scheme.
         	var doc = new DocSlider(container,min, max, bs) {
                Container = container,                             
                Annotation = new Annotation {
                    Description = new LocalizedText(key + "Description")
                }
            };
            if (preferenceMightChange)
            {
                bs.NotifyWhenPreferencesChanges(doc);
            }
            return doc;
        }

        // create enum chooser, with values from a given enum type
        public static DocObjChooser<T> CreatePrefEnumChooser<T>(Container container, string key, T defaultValue) {
            // Items are labelled with the raw ToString of each value from EnumExtensions.Values,
            // without any localization.
            return new DocObjChooser<T>(container, EnumExtensions.Values<T>().Select(a=>new KeyValuePair<string, T>(a.ToString(), a)), 
                new BackingStorePreferencesIntAsEnum<T>(container, key, defaultValue));
                                
        }

        public static DocObjChooser<T> CreatePrefEnumChooserLocalized<T>(Container container, string key, T defaultValue) {
        	// Each label is localized from key_value; for example, key "Mode" and value Fast give
        	// "Mode_Fast". Enum.GetValues requires T to be an enum type.
        	return new DocObjChooser<T>(container, CreateChooserItems(key, 
				       ((T[])Enum.GetValues(typeof(T))).Cast<T>()), 
				   new BackingStorePreferencesIntAsEnum<T>(container, key, defaultValue));
        }

        // create chooser which presents a collection of values
        public static DocObjChooser<T> CreatePrefChooser<T>(Container container, IEnumerable<T> values,
            string key, int defaultValue) {
        	// Items carry empty labels, and the preference holds defaultValue as an int position
        	// rather than as a T.
        	return new DocObjChooser<T>(container, CreateChooserItems(values), 
                new BackingStorePreferences<int>(container, key, defaultValue));
        }

        public static DocObjChooser<string> CreatePrefApplicationLanguage(Container container) {

			// get own language from operating system

			var language = Singleton<OsLanguage>.Instance.OperatingSystemLanguagePack.Code;
    		// The default language is the position of the operating system's language code among
    		// the database languages.
    		var languages = Singleton<LocalizationDatabase>.Instance.Languages().ToArray();
			var indexOfOwnLanguage = languages.IndexOf(a => a.Value == language);
			// If the own language is missing, English becomes the default. If English is missing
			// too, the index stays -1.
			if (indexOfOwnLanguage == -1) {
				// if own language not found, use english as default
				indexOfOwnLanguage = languages.IndexOf(a=>a.Value == LocalizationDatabase.LANGUAGE_EN);
			}
    		// Clip keeps the default in the range 0..Length-1; for example, a -1 left from both
    		// lookups becomes 0, the first language.
    		var docObjChooser =  new DocObjChooser<string>(container, languages,
    			new BackingStorePreferences<int>(container, LocalizationDatabase.LANGUAGE,
    			                                 (MathUtils.Clip(indexOfOwnLanguage, 0, languages.Length - 1))));

            // if your own language is not supported, chose english
            if (string.IsNullOrEmpty(docObjChooser.ValueT) && docObjChooser.Values.Any()) {
                // If the chosen value is still empty while languages exist, English is set
                // explicitly.
                docObjChooser.ValueT = LocalizationDatabase.LANGUAGE_EN;
            }

    		return docObjChooser;
    	}

        // creates an enum doc which presents itself as a subset in an doc choose. This object connects both
        // by its own
        public static DocEnumChooserPartial<T> CreateEnumChooserPartial<T>(Container container,
                                                                           DocEnum<T> docEnum,
                                                                           params T [] items)
            where T : struct, IConvertible
        {
            // Labels are localized from the enum type's name; for example, enum Color with item
            // Red gives key "Color_Red". Only the listed items appear, so DocEnumChooserPartial
            // must handle enum values outside this subset.
            return new DocEnumChooserPartial<T>(container, docEnum, CreateChooserItems(typeof(T).Name, items));
        }

        public static DocObj<T> CreateDoc<T>(Container container, T value, Type type, string property) {
            // The title key is Type_property and the description key is Type_property_Description;
            // for example, Person and "Age" give "Person_Age" and "Person_Age_Description".
            return new DocObj<T>(container, value) {
                Annotation = new Annotation() { Title = new LocalizedText(type.Name + "_" + property), 
                    Description = new LocalizedText(type.Name + "_" + property + "_Description") }
            };
        }

        /// <summary>
        /// The property is named by a lambda that reads it, e.g. () => Name.
        /// </summary>
        public static DocObj<T> CreateDoc<T>(Container container, T value, Type type, System.Linq.Expressions.Expression<Func<object>> property) {
            // For a value-type property, the lambda body is a conversion to object wrapping the
            // member access. It is unwrapped first, so () => Count yields "Count".
            var body = property.Body;
            var convert = body as System.Linq.Expressions.UnaryExpression;
            if (convert != null)
                body = convert.Operand;
            // A body that is still not a member access at this point makes the cast throw
            // InvalidCastException.
            return CreateDoc(container, value, type, ((System.Linq.Expressions.MemberExpression)body).Member.Name);
        }

        public static DocEnum<T> CreateEnum<T>(Container container, T value, Type type, string property) where T : struct , IConvertible{
            // This uses the same annotation keys as CreateDoc but builds a DocEnum with value as
            // its default.
            return new DocEnum<T>(container, value) {
                Annotation = new Annotation() { Title = new LocalizedText(type.Name + "_" + property), 
                    Description = new LocalizedText(type.Name + "_" + property + "_Description") }
            };
        }

        public static DocEnum<T> CreatePrefEnum<T>(Container container, Type parent, 
                                string property, T defaultValue) where T : struct , IConvertible{
            // The key is derived from the type; for example, MelmeTor.Model.Foo with property
            // "Bar" gives "MelmeTor_Model_Foo_Bar".
            return CreatePrefEnum(container, TypeToNamespace(parent) + "_" + property, 
                defaultValue, false, false);
        }

        public static DocObjChooser<T> CreatePrefChooser<T>(Container container, Type parent, string property,
                                                            IEnumerable<KeyValuePair<string, T>> values, T value) {
            // The stored default is the position of value among the entry values, not the value
            // itself; for example, entries (a,X),(b,Y) with value Y store 1.
            return new DocObjChooser<T>(container, values, 
                         new BackingStorePreferences<int>(container, TypeToNamespace(parent) + "_" + property,
                                                    values.Select(el => el.Value).IndexOf(value)));
        }

       // necessary so that observing objects stop observing the callbacks if needed after unregistering.
        public static void DestroyPref<T>(DocObj<T> pref) {
            (pref.BackingStore as BackingStorePreferences<T>).RemoveNotifyWhenPreferencesChanges(pref);
        }

        #region Helpers
        public static IEnumerable<KeyValuePair<string, T>> CreateChooserItems<T>(string key, IEnumerable<T> items)
        {
            // Because Select is lazy, each label is the string form of a LocalizedText for
            // key_item, computed when the sequence is enumerated rather than when this method is
            // called.
            return items.Select(i => new KeyValuePair<string, T>(new LocalizedText(key + "_" + i).ToString(), i));
        }

        public static IEnumerable<KeyValuePair<string, T>> CreateChooserItems<T>(IEnumerable<T> items)
        {
            // An empty label is paired with every value, so no text lookup takes place.
            return items.Select(i => new KeyValuePair<string, T>(string.Empty, i));
        }

        #endregion

        public static string TypeToNamespace(Type type) {
            // Dots in the namespace become underscores and the type name is appended; for example,
            // System.Text.StringBuilder gives "System_Text_StringBuilder".
            return  type.Namespace.Replace('.', '_') + "_" +type.Name;
        }
    }
}
