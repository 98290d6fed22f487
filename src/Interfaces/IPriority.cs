/*
 * Declares a read-only WithPriority flag and a settable nullable int Priority.
 */
namespace Normevio.Interfaces
{
    public interface IPriority
    {
        bool WithPriority { get; }
        int? Priority { get; set; }
    }
}
