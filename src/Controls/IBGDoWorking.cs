/*
 * Declares a single parameterless DoWork method, returning nothing, for implementers to supply.
 */
namespace Normevio.Controls
{
    public interface IBGDoWorking
    {
        void DoWork();
    }
}
