// Stand-in for the BindingListView library (Equin.ApplicationFramework), which no registry here
// serves: it holds only the interface that Normevio calls. The calling program hands in the real
// library's ObjectView items, which implement it.
namespace Equin.ApplicationFramework
{
    /// <summary>
    /// An item of a view that wraps the list's object.
    /// </summary>
    public interface IToObject
    {
        object ToObject { get; }
    }
}
