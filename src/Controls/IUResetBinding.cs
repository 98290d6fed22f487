using System.Windows.Forms;

namespace Normevio.Controls
{
    /// <summary>
    /// Binds a control through a BindingSource and rebinds when the list changes.
    /// </summary>
    internal interface IUResetBinding
    {
        #region properties

        /// <summary>
        /// Returns the binding that DataBind Methods will use
        /// </summary>
        Binding DataBind { get; set; }

        /// <summary>
        /// Returns the object that will be DataBind to the control
        /// </summary>
        BindingSource BindingObject { get; set; }
        #endregion

        /// <summary>
        /// Resets the binding if the BindingSource state is ListChanged
        /// </summary>
        void ResetBindingValue();
    }
}
