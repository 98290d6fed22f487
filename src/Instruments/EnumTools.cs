using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Normevio.Instruments
{
    public static class EnumTools
    {
        /// <summary>
        /// Shared between threads, so every read and write goes through objToLock.
        /// </summary>
        private static Dictionary<Enum, string> cachedEnumDescriptions = new Dictionary<Enum, string>();
        private static object objToLock = new object();

        public static object GetEnumFromValue(Type type, string value)
        {
            return Enum.Parse(type, value);
        }

        /// <summary>
        /// Връща описанието закачено за конкретния елемент от 1 определен enum като string
        /// </summary>
        /// <param name="value">Конкретния елемент от Enum типа</param>
        /// <returns>Описанието, като string, закачено за елемента от Enum типа</returns>
        public static string GetDescription(this Enum value)
        {
            string description = string.Empty;
            lock (objToLock)
            {
                // Each enum value is resolved by reflection once, then served from the cache.
                if (cachedEnumDescriptions.ContainsKey(value))
                {
                    description = cachedEnumDescriptions[value];
                }
                else
                {
                    // A combined flags value or an undefined number has no matching field, so it
                    // throws here.
                    FieldInfo fi = value.GetType().GetField(value.ToString());
                    if (fi == null)
                        throw Tools.NewNormevioException($"Не успя да вземе стойност на енумератор от параметър value ({value.ToString()})");

                    DescriptionAttribute attribute = Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)) as DescriptionAttribute;
                    // Values without a DescriptionAttribute fall back to their member name, e.g.
                    // ShiftsEnum.First gives "Първа" but an undescribed member gives its name.
                    description = (attribute == null) ? value.ToString() : attribute.Description;
                    cachedEnumDescriptions.Add(value, description);
                }

                return description;
            }
        }

        public static string GetName(this Enum value)
        {
            // Convert.ToInt32 overflows for enums backed by uint or long values above
            // Int32.MaxValue.
            return Enum.GetName(value.GetType(), Convert.ToInt32(value));
        }

        /// <summary>
        /// Конвертира определен Enum тип в ArrayList[KeyValue] където:
        /// Key е Enum , а Value е закаченото за Item (от 1 определен тип и enum) Описание като string.
        /// Използва се за презентиране на данни от 1 определен enum в конкретен DataGridViewComboBoxColumn
        /// </summary>
        /// <param name="type">Конретен Enum тип от първи порядък.</param>
        /// <returns>
        /// Връща ArrayList от "Key Value Pairs", където 
        /// - Key е конкретен елемент (Item) от подаден като параметър Enum тип. 
        /// - Value е закаченото за конкретния Item описание.
        /// </returns>
        public static ArrayList EnumTypeToKeyValueList(Type type)
        {
            type.ExcIfNull();
            // Only a direct enum type passes; any other type is rejected.
            if (type.BaseType != typeof(Enum))
            {
                throw Tools.NewNormevioException("Подадения тип : " + type.Name + " не е Enum.");
            }

            ArrayList ls = new ArrayList();
            Array enumValues = Enum.GetValues(type);
            // Enum.GetValues returns the values sorted by their numeric value, not in declaration
            // order.
            foreach (Enum item in enumValues)
            {
                ls.Add(new KeyValuePair<Enum, string>(item, GetDescription(item)));
            }
            return ls;
        }

        /// <summary>
        /// Конвертира определен Enum тип в ArrayList[KeyValue] където:
        /// Key е Enum , а Value е закаченото за Item (от 1 определен тип и enum) Описание като string.
        /// Използва се за презентиране на данни от 1 определен enum в конкретен DataGridViewComboBoxColumn
        /// </summary>
        /// <param name="typeObjList">Лист от елементи на конкретен Enum тип от първи порядък.</param>
        /// <returns>
        /// Връща ArrayList от "Key Value Pairs", където 
        /// - Key е конкретен елемент (Item) от подаден като параметър Enum тип. 
        /// - Value е закаченото за конкретния Item описание.
        /// </returns>
        public static IList EnumTypeToKeyValueList<T>(List<T> typeObjList)
        {
            // Null and empty lists both throw.
            typeObjList.ExcIfNullOrEmpty();
            if (typeof(T).BaseType != typeof(Enum))
            {
                throw Tools.NewNormevioException("Подадения тип : " + typeof(T).Name + " не е Enum.");
            }

            ArrayList ls = new ArrayList();

            foreach (T item in typeObjList)
            {
                // Duplicate items in the list give duplicate pairs.
                ls.Add(new KeyValuePair<Enum, string>(item as Enum, GetDescription(item as Enum)));
            }
            return ls;
        }

        public static List<T> GetEnumValuesAsList<T>(Type t)
        {
            // T and t must be the same type, so the cast of the values cannot fail.
            if (typeof(T) != t)
                throw Tools.NewNormevioException($"Типа на листа от стойностите на енумератор '{typeof(T).Name}' не съответства на подадения като параметър тип на енумератор '{t.Name}'.");

            return Enum.GetValues(t).Cast<T>().ToList();
        }
    }
}
