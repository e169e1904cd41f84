/*
 * Rebuilds color pairs so that each distinct foreground color is paired with the background of the
 * context pair.
 */
using System.Collections.Generic;
using System.Linq;

using MelmeTor.Extensions;
using CalvaTia.Common.Models;

namespace CalvaTia.Proofing.Rules
{
    public class ValuesConverterColorPair : IValuesConverter
    {
        public ValuesConverterColorPair() { }

        #region IValuesConverter-members

        public IEnumerable<object> Convert(IEnumerable<object> values, object context)
        {
            // Background is read when Convert is called, so a context that is not a ColorPair
            // fails with NullReferenceException here.
            var background = (context as ColorPair).Background;

            // The cast and selection are lazy, so a non-ColorPair value fails only when the result
            // is enumerated.
            return values.Cast<ColorPair>()
                         .Select(x => x.Foreground)
                         .Distinct()
                         .Select(
                             x => new ColorPair(
                                      background,
                                      x
                                  )
                         );
        }

        #endregion
    }
}
