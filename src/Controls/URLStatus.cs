/*
 * Int-backed enum of four states; Undefined is 0, so it is the default.
 */
#region usings

#endregion

namespace Normevio.Controls
{
    public enum URLStatus
    {
        Undefined,
        Correct,
        Uncorrect,
        Empty
    }
}
