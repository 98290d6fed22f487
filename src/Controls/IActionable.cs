/*
 * Declares a contract for a component that raises notification events and accepts progress and
 * completion calls. Six events carry MyEventArgs, whose only payload is a message string; five
 * carry a tool strip's clicked-item arguments; one carries mouse arguments. Implementers receive
 * an int through UpdateProgressBar and a string through WorkCompleted.
 */
using System;
using System.Windows.Forms;

namespace Normevio.Controls
{
    public interface IActionable
    {
        #region events
        event EventHandler<MyEventArgs> SaveEvent;
        event EventHandler<MyEventArgs> DeleteEvent;
        event EventHandler<MyEventArgs> ReLoadEvent;
        event EventHandler<MyEventArgs> ReportEvent;
        event EventHandler<MyEventArgs> SearchEvent;
        event EventHandler<MyEventArgs> AddEvent;

        event EventHandler<ToolStripItemClickedEventArgs> AddItemEvent;
        event EventHandler<ToolStripItemClickedEventArgs> DeleteItemEvent;
        event EventHandler<ToolStripItemClickedEventArgs> ReportItemEvent;

        event EventHandler<ToolStripItemClickedEventArgs> RefreshItemEvent;
        event EventHandler<ToolStripItemClickedEventArgs> HelpItemEvent;

        event EventHandler<MouseEventArgs> ReportMouseDown;
        #endregion

        void UpdateProgressBar(int i);
        void WorkCompleted(string s);

    }
}
