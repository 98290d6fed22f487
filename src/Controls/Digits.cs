/*
 * Byte enum whose members D0 to D5 take values 0 to 5, and Undefined takes 6.
 */
#region usings

#endregion

namespace Normevio.Controls
{
    public enum Digits : byte
    {
        D0, D1, D2, D3, D4, D5, Undefined
    }
}
