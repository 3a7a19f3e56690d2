/*
 * Four named environments with fixed values from 0 to 3.
 */
namespace Eldavel.Mobile.Shared.Environment
{
    public enum EnvironmentName
    {
        DEV = 0,
        DT = 1,
        QA = 2,
        LIVE = 3
    }
}
