/*
 * Exception whose message is the string form of a given LocalizedText.
 */
using System;
using MelmeTor.Application.Localization;

namespace MelmeTor.Application.Limitations
{
    [Serializable]
    public class UnlockException : Exception
    {
        public UnlockException(LocalizedText message) : base(message.ToString()) {}
    }
}
