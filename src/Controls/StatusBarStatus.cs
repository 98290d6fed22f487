/*
 * Int-backed enum of five states; Clear is 0, so it is the default.
 */
#region usings

#endregion

namespace Normevio.Controls
{
    public enum StatusBarStatus
    {
        Clear,
        Error,
        Success,
        SuccessWithErrors,
        Info
    }
}
