using System.Windows.Forms;

namespace Normevio.Configurations
{
    /// <summary>
    /// Баркод скенер, който пише прочетеното в подаденото поле, докато слуша.
    /// </summary>
    public interface IScanner
    {
        void Listen(ToolStripTextBox textBox);
        void StopListen();
    }
}
