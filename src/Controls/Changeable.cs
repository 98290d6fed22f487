/*
 * Extension helpers read and set the IsChanged flag of the item carried by a binding source or
 * object. The item can be IChangeable itself or an IToObject wrapper whose ToObject is
 * IChangeable, and the wrapper is checked first. The bool result tells the caller whether a flag
 * was found, so items without one are skipped rather than failing.
 */
namespace Normevio.Controls
{
    using Equin.ApplicationFramework;
    using System.Windows.Forms;
    using Normevio.Instruments;

    public static class Changeable
    {
        /// <summary>
        /// Returns false and changes nothing when Current is neither a wrapped nor a direct
        /// IChangeable.
        /// </summary>
        public static bool SetIsChanged(this BindingSource bs, bool bValue)
        {
            IChangeable ch = null;
            if (bs.Current is IToObject && (bs.Current as IToObject).ToObject is IChangeable)
            {
                ch = (bs.Current as IToObject).ToObject as IChangeable;
            }
            else if (bs.Current is IChangeable)
            {
                ch = bs.Current as IChangeable;
            }
            if (ch != null)
            {
                ch.IsChanged = bValue;
                return true;
            }
            return false;
        }

        public static bool SetIsChanged(this object obj, bool bValue)
        {
            bool bResult = true;
            obj.ExcIfNull();
            if (obj.IsObjectIChangeable())
            {
                IChangeable ch = null;
                if (obj is IToObject)
                {
                    ch = (obj as IToObject).ToObject as IChangeable;
                }
                else
                {
                    ch = obj.To<IChangeable>();
                }
                ch.ExcIfNull();
                ch.IsChanged = bValue;
            }
            else
            {
                bResult = false;
            }
            return bResult;
        }

        public static bool GetIsChanged(this BindingSource bs)
        {
            IChangeable ch = null;
            if (bs.Current is IToObject && (bs.Current as IToObject).ToObject is IChangeable)
            {
                ch = (bs.Current as IToObject).ToObject as IChangeable;
            }
            else if (bs.Current is IChangeable)
            {
                ch = bs.Current as IChangeable;
            }
            else
            {
                // An item with no flag reads as false, the same as an unchanged one.
                return false;
            }
            return ch.IsChanged;
        }
    }
}
