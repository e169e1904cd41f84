using System;
using MelmeTor.Model;

namespace MelmeTor.Model {
    // a DocEnum is a U.Model.Doc based on appropriate enum values. The actual enum values must
    // be supplemented with a int number.

    // Also there is a string representation available which presents the friendly name of 
    // an enum value to the user. This value is described in the represenative attribute

    // This model class also supports an index, un some controlRef scenarios it is helpful to 
    // access some combined box values by its index. Therefore the corresponding property:
    // "Index" is provided.

    // In some cases it is helpful to access the set of every enum value directly:
    // "Values" provides this "array of values"

    public class DocEnum<T> : DocObj<T> where T : struct, IConvertible {
        #region Constructors

        /// <summary>
        /// The struct and IConvertible constraint cannot require an enum, so this is checked at run
        /// time in each constructor.
        /// </summary>
        public DocEnum(Container container) : base(container) {
            if (!typeof (T).IsEnum) {
                throw new ArgumentException("Type T has to be an enumeration type");
            }
        }

        public DocEnum(Container container, T defaultValue) : base(container, defaultValue) {
            if (!typeof (T).IsEnum) {
                throw new ArgumentException("Type T has to be an enumeration type");
            }
        }

        public DocEnum(Container container, IBackingStore<T> backingStore) : base(container, backingStore) {
            if (!typeof (T).IsEnum) {
                throw new ArgumentException("Type T has to be an enumeration type");
            }
        }

        #endregion

        #region Access

        public T[] Values {
            // Values come in ascending numeric order, not in declaration order.
            get { return Enum.GetValues(typeof (T)) as T[]; }
        }

        public string[] Names {
            get {
                return Enum.GetNames(typeof (T));
            }
        }

        public int Index {
            // This is the position of the current value in Values, whatever its numeric value.
            get { return Array.IndexOf(Values, Value); }
            // The value set here is used as a position in Values; for an enum numbered {0, 5},
            // setting 5 throws and setting 1 gives the member numbered 5.
            set { Value = (T) Enum.GetValues(typeof (T)).GetValue(Convert.ToInt32(value)); }
        }

        #endregion
    }
}
