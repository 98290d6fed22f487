using System;
using System.Collections.Generic;
using Normevio.Instruments;

namespace Normevio.Controls
{
    //you MUST be in the refence chain for Base Type Interface Being in this dictionary if you want to use it
    public static class VersionsDict
    {
        /// <summary>
        /// Shared by every UList with the same base type, so saving one list makes the others
        /// report MustReload.
        /// </summary>
        public static Dictionary<Type, Status> dict = new Dictionary<Type, Status>();//made it static because of cross reference of types in differnig Ulists ex IList<A> having IList<B> subproerty, when A is saved we need to have B version updated

        /// <summary>
        /// Only types already registered by a UList are counted; other objects leave the dictionary
        /// unchanged.
        /// </summary>
        public static void UpdateTypeVersion(this object obj)
        {
            obj.ExcIfNull();
            var bType = obj.GetBaseType();
            if (dict.ContainsKey(bType) && dict[bType] != null)
                ++dict[bType].Version;
        }

        public static void UpdateTypeVersion(Type t)
        {
            if (dict.ContainsKey(t))
                ++dict[t].Version;
        }

        public static void UpdateBaseTypeVersion(Type t)
        {
            var bType = t.GetBaseType();
            if (dict.ContainsKey(bType))
                ++dict[bType].Version;
        }

        /// <summary>
        /// Unregistered types report version 0 instead of throwing.
        /// </summary>
        public static int GetTypeVersion(Type t)
        {
            if (dict.ContainsKey(t))
                return dict[t].Version;
            else
                return 0;
        }

        public static int GetTypeVersion(this object obj)
        {
            var bType = obj.GetBaseType();
            return GetTypeVersion(bType);
        }        
    }
}
