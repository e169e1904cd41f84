/*
 * Exception whose message is the string form of a localized text.
 */
using System;
using MelmeTor.Application.Localization;

namespace CalvaTia.Library.Publishing
{
    [Serializable]
    public class PartBuilderException : Exception
    {
        public PartBuilderException(LocalizedText text) : base(text.ToString())
        {}
    }
}
