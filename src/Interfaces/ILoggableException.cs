/*
 * Declares a settable Logged flag and a parameterless LogException method for implementers.
 */
namespace Normevio.Interfaces
{
    public interface ILoggableException
    {
        bool Logged { get; set; }
        void LogException();
    }
}
