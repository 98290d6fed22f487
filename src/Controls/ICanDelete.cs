/*
 * Declares one readable and writable Boolean Deleted flag for implementers.
 */
namespace Normevio.Controls
{
    public interface ICanDelete
    {
        bool Deleted { get; set; }
    }
}
