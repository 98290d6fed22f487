using System;
using System.Reflection;

namespace Normevio.Buss
{
    /// <summary>
    /// Every type, framework ones included, is looked up in the executing assembly only.
    /// </summary>
    internal sealed class PreMergeToMergedDeserializationBinderSOAP : System.Runtime.Serialization.SerializationBinder
    {
        //if an exception occures (Logistic and NormevioWarehouse are from older versions that didnt have Controls.UList) then this will fix them
        public override Type BindToType(string assemblyName, string typeName)
        {
            string toBeDeserializedAssembly = Assembly.GetExecutingAssembly().FullName;
            // Yields null for types that are not defined in the executing assembly.
            return Type.GetType(string.Format("{0}, {1}", typeName, toBeDeserializedAssembly));
        }
    }

}
