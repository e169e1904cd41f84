/*
 * Converts values of a fixed set of simple types to and from single strings for XML values. A
 * static table maps each supported type to a pair of writer and reader delegates. Supports, Write
 * and Read first normalise the requested type with PreprocessType and then look it up in that
 * table. Numbers and dates go through a fixed en-US culture, so the text does not depend on the
 * machine's locale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace MelmeTor.Serialization.Xml
{
    public class PrimitiveSerializer : Singleton<PrimitiveSerializer>
    {
        /// <summary>
        /// LCID 1033 with useUserOverride false, so the user's culture settings on the machine
        /// cannot change separators or date formats.
        /// </summary>
        public static readonly System.Globalization.CultureInfo CULTURE_EN_US = new System.Globalization.CultureInfo(1033, false);

        /// <summary>
        /// Built once, when the class is first used; ToDictionary would throw at that point if two
        /// entries named the same type. Type values are written by their short Name only and are
        /// read back through ClassLoader.TypeByString.
        /// </summary>
        private static Dictionary<Type, PrimitiveInfo> primitives = new PrimitiveInfo[]
        {
            new PrimitiveInfo(typeof(string), m => m.ToString(), s => s),
            new PrimitiveInfo(typeof(string[]), m => string.Join(MelmeTor.aj.rq(-1496291304), (string[])m), (s) => s.Split(new char[]
            {
                '|'
            })),
            new PrimitiveInfo(typeof(LocalizedText), (o) => LocalizedTextMarkup.ToString((LocalizedText)o), (s) => LocalizedTextMarkup.Parse(s)),
            new PrimitiveInfo(typeof(UnlocalizedText), (o) => LocalizedTextMarkup.ToString((UnlocalizedText)o), (s) => LocalizedTextMarkup.Parse(s)),
            new PrimitiveInfo(typeof(int), m => ((int)m).ToString(PrimitiveSerializer.CULTURE_EN_US), s => int.Parse(s, PrimitiveSerializer.CULTURE_EN_US)),
            new PrimitiveInfo(typeof(bool), m => ((bool)m).ToString(), s => bool.Parse(s)),
            new PrimitiveInfo(typeof(DateTime), m => ((DateTime)m).ToString(PrimitiveSerializer.CULTURE_EN_US), s => DateTime.Parse(s, PrimitiveSerializer.CULTURE_EN_US)),
            new PrimitiveInfo(typeof(float), m => ((float)m).ToString(PrimitiveSerializer.CULTURE_EN_US), s => float.Parse(s, PrimitiveSerializer.CULTURE_EN_US)),
            new PrimitiveInfo(typeof(double), m => ((double)m).ToString(PrimitiveSerializer.CULTURE_EN_US), s => double.Parse(s, PrimitiveSerializer.CULTURE_EN_US)),
            new PrimitiveInfo(typeof(RectF), m => ((RectF)m).ToStringUS(), s => RectF.Parse(s)),
            new PrimitiveInfo(typeof(Type), m => ((Type)m).Name, s => Singleton<ClassLoader>.Instance.TypeByString(s))
        }.ToDictionary((p) => p.Type, (p) => p);

        public bool Supports(Type t)
        {
            return primitives.ContainsKey(this.PreprocessType(t));
        }

        public string Write(Type t, object value)
        {
            // For an unregistered type the dictionary indexer throws KeyNotFoundException, in Read
            // as well as here; checking Supports first avoids that.
            return primitives[PreprocessType(t)].Write(value);
        }

        public object Read(Type t, string value)
        {
            return primitives[PreprocessType(t)].Read(value);
        }

        public Type PreprocessType(Type t)
        {
            // Any Type subclass, such as the runtime type object returned by
            // typeof(int).GetType(), is folded onto typeof(Type) so that it finds the single Type
            // entry.
            if (typeof(Type).IsAssignableFrom(t))
            {
                return typeof(Type);
            }
            return t;
        }

        private sealed class PrimitiveInfo
        {
            private Type type;

            private Func<object, string> writer;

            private Func<string, object> reader;

            public PrimitiveInfo(Type type, Func<object, string> writer, Func<string, object> reader)
            {
                this.type = type;
                this.writer = writer;
                this.reader = reader;
            }

            public Type Type
            {
                get
                {
                    return this.type;
                }
            }

            public string Write(object value)
            {
                return this.writer(value);
            }

            public object Read(string value)
            {
                return this.reader(value);
            }
        }
    }
}
