using System;
using System.Reflection;

namespace Normevio.Buss
{
    /// <summary>
    /// Redirects types saved by the separate Logistic and Warehouse assemblies to the merged
    /// executable.
    /// </summary>
    internal sealed class PreMergeToMergedDeserializationBinder : System.Runtime.Serialization.SerializationBinder
    {
        //if an exception occures (Logistic and NormevioWarehouse are from older versions that didnt have Controls.UList) then this will fix them
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type typeToDeserialize = null;            
            string toBeDeserializedAssembly = "";

            //splitting the assembly name to know if the type to be deserialized is from the .NET Framework
            if (assemblyName.Contains("Logistic") || assemblyName.Contains("Warehouse"))
            {
                //rebuilding the assembly manually
                toBeDeserializedAssembly = Assembly.GetExecutingAssembly().FullName;
            }
            else
            {
                // Any other assembly name is kept as saved.
                toBeDeserializedAssembly = assemblyName;
            }
            string toBeDeserializedName = string.Format("{0}, {1}", typeName, toBeDeserializedAssembly);
            typeToDeserialize = Type.GetType(toBeDeserializedName);


            // A null result usually means the type name itself carries an old assembly, as generic
            // arguments do.
            if (typeToDeserialize == null)
            {
                toBeDeserializedAssembly = Assembly.GetExecutingAssembly().GetName().Name;

                // Only one old assembly name is replaced; a name holding both keeps the Logistic
                // part unchanged.
                if (typeName.Contains("NormevioWarehouse,"))
                {
                    // Uses the short executable name so Type.GetType does not need a version
                    // match.
                    toBeDeserializedName = typeName.Replace("NormevioWarehouse,", (toBeDeserializedAssembly + ","));
                }
                else
                {
                    toBeDeserializedName = typeName.Replace("Logistic,", (toBeDeserializedAssembly + ","));
                }

                typeToDeserialize = Type.GetType(toBeDeserializedName); 
            }
            return typeToDeserialize;
        }
    }
}
