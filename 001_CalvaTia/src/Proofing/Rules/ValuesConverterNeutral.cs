/*
 * Identity converter: Convert hands back the same sequence it was given and ignores the context.
 */
using System.Collections.Generic;

using MelmeTor.Patterns;

namespace CalvaTia.Proofing.Rules
{
    public class ValuesConverterNeutral : Singleton<ValuesConverterNeutral>, IValuesConverter
    {
        public ValuesConverterNeutral() { }

        #region IValuesConverter-members

        public IEnumerable<object> Convert(IEnumerable<object> values, object context) { return values; }

        #endregion
    }
}
