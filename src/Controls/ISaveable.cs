/*
 * Declares a parameterless Save method that returns a string to its callers.
 */
namespace Normevio.Controls
{
    public interface ISaveable
    {
        string Save();
    }
}
