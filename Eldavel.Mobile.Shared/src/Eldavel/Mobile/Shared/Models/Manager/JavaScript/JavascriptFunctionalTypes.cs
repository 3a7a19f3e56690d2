/*
 * Kinds of JavaScript function with explicit values; Ignore is -1 and WebPageEventTriggered is -2.
 * No member has the value 0, which is the enum's default.
 */
namespace Eldavel.Mobile.Shared.Models.Manager.JavaScript
{
    /// <summary>
    /// Javascript function
    /// </summary>
    public enum JavascriptFunctionalTypes
    {
        WebPageEventTriggered = -2,
        Ignore = -1,
        ScormTrace = 1,
        AlertPopup = 2,
        Report = 3
    }
}
