using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Normevio.Instruments;

namespace Normevio.Controls
{
    //currently Version in List support for one type per application !
    //this way it works if base type is same (for example Warehouse) even for multiple types in multiple Lists!
    public class UList<T> : List<T>
    {
        /// <summary>
        /// The version this list last loaded or saved, compared with the shared one to detect stale
        /// data.
        /// </summary>
        int ver;

        Type baseType, mainType;
        bool IsISaveable, IsIChangeable;

        /// <summary>
        /// Registers the base type of T so lists of related types share one version counter.
        /// </summary>
        public UList()
        {
            AddType(typeof(T).GetBaseType());
        }

        public UList(IEnumerable<T> collection)
            : base(collection)
        {
            AddType(typeof(T).GetBaseType());
        }

        public UList(Type _baseType)
        {
            AddType(_baseType);
        }

        public UList(Type _baseType, IEnumerable<T> collection)
            : base(collection)
        {
            AddType(_baseType);
        }

        void AddType(Type _baseType)
        {
            // A null base type falls back to T itself.
            baseType = _baseType == null ? typeof(T) : _baseType;
            mainType = typeof(T);

            IsIChangeable = typeof(IChangeable).IsAssignableFrom(mainType);
            IsISaveable = typeof(ISaveable).IsAssignableFrom(mainType);

            //needed if 2 multiple lists of types are reloaded in different ulists like warehouse on load button and on a refresh data mechanism + when they share a version like all inventories
            if (!VersionsDict.dict.ContainsKey(baseType))
                VersionsDict.dict.Add(baseType, new Status());

            ver = Version;
        }

        public int Version
        {
            // Throws if baseType was never registered; every constructor goes through AddType
            // first.
            get { return VersionsDict.dict[baseType].Version; }
            private set { VersionsDict.dict[baseType].Version = value; }
        }

        //when it returns true it must be reloaded, it can be set in other cases that this one returns true
        public bool MustReload
        {
            get { return ver != Version; }
            // -1 never equals a real version because versions only count up from 0, so setting
            // true forces a reload.
            set { ver = value ? -1/*unexisting*/ : Version; }
        }

        public void UpdateToLatestVersion()
        {
            ver = Version;
        }

        public bool Save(out string error)
        {
            var sb = new StringBuilder();
            bool allSaved = true;
            if (this.AreThereItems() && IsISaveable)
            {
                // When T does not implement IChangeable every item is saved; otherwise only the
                // changed ones.
                var list = (from i in this
                            where !IsIChangeable || ((i as IChangeable).IsChanged)
                            select i);

                foreach (var item in list)
                {
                    error = (item as ISaveable).Save();
                    // A single failed item keeps the version, so a partly failed save does not
                    // count as saved.
                    if (!error.IsEmpty())
                    {
                        allSaved = false;
                        sb.AppendLine(error);
                    }
                }
            }

            // An empty list or a non-saveable T still bumps the version, which marks other lists
            // as stale.
            if (allSaved)
            {
                ++VersionsDict.dict[baseType].Version;
                // Keeps this list current so it does not report MustReload because of its own
                // save.
                ver = VersionsDict.dict[baseType].Version;
            }
            // Holds one line per failed item; empty when nothing failed.
            error = sb.ToString();


            return allSaved;
        }
    }

    public class Status
    {
        public int Version { get; set; }
    }
}
