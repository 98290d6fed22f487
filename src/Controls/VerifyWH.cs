/*
 * Delegate type for a parameterless method that returns a Boolean result.
 */
namespace Normevio.Controls
{
    public delegate bool VerifyWH();
}
