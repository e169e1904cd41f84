/*
 * Declares an empty class with no members or behaviour.
 */
using MelmeTor.Application.Localization;

namespace MelmeTor.Application.Preferences
{
    public class AppPreferencesUnitTestWrapper
    {
    }
}
