using System;

namespace MelmeTor.Text
{
    /// <summary>
    /// Capitalization styles as flags; ToCapitalization may set Title, Capital and Sentence
    /// together. The second names are those the hyphenation code uses for the same values.
    /// </summary>
    [Flags]
    public enum StringCapitalization
    {
        None        = 0,
        Unchanged   = None,
        Ignore      = None,
        Upper       = 1,
        AllCaps     = Upper,
        Lower       = 2,
        LowerCase   = Lower,
        Title       = 4,
        Capital     = 8,
        Capitalized = Capital,
        HasCaps     = Capital,
        Sentence    = 16
    }
}
