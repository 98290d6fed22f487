/*
 * Declares one readable and writable Boolean IsChanged flag for implementers.
 */
namespace Normevio.Controls
{
    public interface IChangeable
    {
        bool IsChanged { get; set; }
    }
}
