/*
 * How a navigator is shown; None is the zero default and InPlace the other choice.
 */
namespace CalvaTia.Common.Navigators
{
    public enum NavigatorVisibility
    {
        None,
        InPlace,
    }
}
