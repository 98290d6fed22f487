/*
 * Declares four index-taking methods; PriorityUp and PriorityDown return an int, the other two
 * nothing.
 */
namespace Normevio.Interfaces
{
    public interface IPriorityList
    {
        int PriorityUp(int index);
        int PriorityDown(int index);
        void Prioritize(int index);
        void DePrioritize(int index);
    }
}
