/*
 * Carries a loaded value together with the version it was stored in, the version it has after
 * loading, and the converters involved. Create wraps another result's versions and converters
 * around a new value of a different type. ConvertedAfterLoading is true whenever the two versions
 * differ.
 */
using System.Collections.Generic;
using CalvaTia.Library.Interfaces;


namespace CalvaTia.Library.Models {
    public class LoadResult<T> {
        public LoadResult() {
        }

        public static LoadResult<T1> Create<T0, T1>(LoadResult<T0> other, T1 newValue) {
            return new LoadResult<T1>() { Result = newValue, OldVersion = other.OldVersion, NewVersion = other.NewVersion, Converters = other.Converters};
        }

        public T Result {
            get;
            set;
        }

        public int OldVersion {
            get;
            set;
        }

        public int NewVersion {
            get;
            set;
        }

        public IEnumerable<IConverter> Converters {
            get;
            set;
        }

        public bool ConvertedAfterLoading {
            get { return OldVersion!=NewVersion; }
        }
    }
}
