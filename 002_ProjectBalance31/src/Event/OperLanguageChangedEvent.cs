/*
 * Declares two event delegate types, one carrying a LanguageInfo and one an untyped argument.
 */
using Entity;

namespace ProjectBalance31.Event
{
    public delegate void OperLanguageChangedEvent(object sender, LanguageInfo e);

    public delegate void OperReLoginEvent(object sender, object e);
}
