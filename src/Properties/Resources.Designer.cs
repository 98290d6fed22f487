namespace Normevio.Properties
{
    /// <summary>
    ///   Класът дава достъп до ресурсите в Resources.resx.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Normevio.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap Error
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Error"))); }
        }

        internal static System.Drawing.Bitmap Loading
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Loading"))); }
        }
    }
}
