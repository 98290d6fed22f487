using System;
using System.Reflection;

namespace Normevio.Buss
{
    /// <summary>
    /// Maps saved type names to types in the running executable so data written by older builds can
    /// still be loaded.
    /// </summary>
    internal sealed class UniversalDeserializationBinder : System.Runtime.Serialization.SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            string exeAssembly, toBeDeserializedAssembly;

            //splitting the assembly name to know if the type to be deserialized is from the .NET Framework
            if (assemblyName.StartsWith("mscorlib"))
            {
                //rebuilding the assembly manually
                exeAssembly = Assembly.GetExecutingAssembly().GetName().Name;
                // A generic type name has at least five comma-separated parts; a non-generic
                // framework type has no element assembly to replace and binds where it is.
                string[] assemblyArgs = typeName.Split(',');
                if (assemblyArgs.Length < 5)
                    return Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
                if (assemblyArgs[0].Contains("SMDBusinessLayer"))//get this false type after a update
                    assemblyArgs[4] = "PublicKeyToken=null]]";
                // Replaces the second part (the element type's assembly) with the executable's
                // short name and keeps version, culture and key.
                toBeDeserializedAssembly = string.Format("{0}, {1}, {2}, {3}, {4}", assemblyArgs[0], exeAssembly, assemblyArgs[2], assemblyArgs[3], assemblyArgs[4]);
                if (toBeDeserializedAssembly.Contains("SMDBusinessLayer"))
                {
                    // The double space before Version comes from the format string above, so this
                    // match depends on that exact spacing.
                    toBeDeserializedAssembly = toBeDeserializedAssembly.Replace("Normevio,  Version", "SMDBusinessLayer, Version");
                }
            }
            else
            {
                exeAssembly = Assembly.GetExecutingAssembly().FullName;
                //rebuilding the assembly manually
                toBeDeserializedAssembly = string.Format("{0}, {1}", typeName, exeAssembly);
                if (toBeDeserializedAssembly.Contains("SMDBusinessLayer"))
                {
                    toBeDeserializedAssembly = toBeDeserializedAssembly.Replace("Normevio, Version", "SMDBusinessLayer, Version");
                }
            }

            // Returns null when no type matches, so the formatter decides what happens with an
            // unknown type.
            return Type.GetType(toBeDeserializedAssembly);
        }

    }
}
