using System.Windows.Forms;

namespace Normevio.Controls
{
    public static class UResetBinding
    {
        /// <summary>
        /// Прочита наново текущия обект в свързаните контроли. При null не прави нищо.
        /// </summary>
        public static void ResetBindingValue(BindingSource bs)
        {
            if (bs != null)
            {
                bs.ResetBindings(false);
            }
        }
    }
}
