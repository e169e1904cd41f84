/*
 * Builds localisation keys from a type's name plus a suffix constant and wraps them in
 * LocalizedText, switching to the formatted variant whenever format arguments are passed. Name,
 * Title, Description, ToolTip, Message, Details and Property all go through Of, while Class,
 * DescriptionLong and DefaultText always build an unformatted key.
 */
using System;
using System.Linq.Expressions;
using MelmeTor.Application;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;

namespace CalvaTia.Common.Models {
    public partial class Texts {
        /// <summary>
        /// The key is the bare type name with no suffix, and no format arguments are accepted.
        /// </summary>
        public static LocalizedText Class<T>() {
            return ClassFromType(typeof(T));
        }

        public static LocalizedText ClassFromType(Type type) {
            return new LocalizedText(type.Name);
        }

        /// <summary>
        /// The args are forwarded, so this yields a formatted text when any are given.
        /// </summary>
        public static LocalizedText Name<T>(params object[] args) {
            return NameFromType(typeof(T), args);
        }

        public static LocalizedText NameFromType(Type type, params object[] args) {
            return Of(type.Name + Constants.Suffix_Name, args);
        }

        public static LocalizedText Title<T>(params object[] args) {
            return Of(typeof(T).Name + Constants.Suffix_Title, args);
        }

        public static LocalizedText TitleFromType(Type type, params object[] args) {
            return Of(type.Name + Constants.Suffix_Title, args);
        }

        public static LocalizedText Description<T>(params object[] args) {
            return DescriptionFromType(typeof(T), args);
        }

        public static LocalizedText DescriptionFromType(Type type, params object[] args) {
            return Of(type.Name + Constants.Suffix_Description, args);
        }

        public static LocalizedText ToolTip<T>(params object[] args) {
            return ToolTipFromType(typeof(T), args);
        }

        public static LocalizedText ToolTipFromType(Type type, params object[] args) {
            return Of(type.Name + Constants.Suffix_ToolTip, args);
        }

        public static LocalizedText Message<T>(params object[] args) {
            return Of(typeof(T).Name + Constants.Suffix_Message, args);
        }

        public static LocalizedText Details<T>(params object[] args) {
            return Of(typeof(T).Name + Constants.Suffix_Details, args);
        }

        /// <summary>
        /// The lambda body must be a direct member access; a value-type property is wrapped in a
        /// conversion node, and the cast then throws InvalidCastException.
        /// </summary>
        public static LocalizedText Property<T>(Expression<Func<T, object>> property, params object[] args) {
            var propertyName = ((MemberExpression)property.Body).Member.Name;
            // The args are forwarded, so the key is formatted when any are given.
            return Of(typeof(T).Name + Constants.Suffix_Property + propertyName, args);
        }

        /// <summary>
        /// Returns a plain string, not a LocalizedText, so the constant is not looked up as a key.
        /// </summary>
        public static string None() {
            return Constants.None;
        }

        /// <summary>
        /// An empty args array, which is what a call with no format arguments passes, gives a plain
        /// LocalizedText.
        /// </summary>
        private static LocalizedText Of(string s, object[] args) {
            if (args.Length > 0) {
                return new LocalizedTextFormatted(s, args);
            } else {
                return new LocalizedText(s);
            }
        }

        /// <summary>
        /// Uses the namespace-qualified key from TypeToNamespace, so it stays distinct from
        /// DescriptionFromType's bare type-name key.
        /// </summary>
        public static LocalizedText DescriptionLong(Type type) {
            return new LocalizedText(TypeToNamespace(type) + Constants.Suffix_Description);
        }

        public static LocalizedText DefaultText(Type type) {
            return new LocalizedText(TypeToNamespace(type) + Constants.Suffix_Default);
        }

        /// <summary>
        /// Example: type C in namespace A.B gives "A_B", then Constants.Suffix_Property, then "C";
        /// a type with no namespace throws a NullReferenceException.
        /// </summary>
        public static string TypeToNamespace(Type type) {
            return type.Namespace.Replace('.', '_') + Constants.Suffix_Property + type.Name;
        }
    }
}
