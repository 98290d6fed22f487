using System.Collections.Generic;
using Equin.ApplicationFramework;
using Normevio.Controls;

namespace Normevio.Instruments
{
    public static class Extensions
    {
        /// <summary>
        /// Най-дългият текст, който се показва в MessageBox.
        /// </summary>
        private const int MAX_MESSAGE_LENGTH = 2000;

        public static void ExcIfNull(this object obj)
        {
            if (obj == null)
            {
                throw Tools.NewNormevioException("Обектът е null.");
            }
        }

        public static void ExcIfNullOrEmpty<T>(this ICollection<T> list)
        {
            list.ExcIfNull();
            if (list.Count == 0)
            {
                throw Tools.NewNormevioException("Списъкът е празен.");
            }
        }

        public static bool AreThereItems<T>(this ICollection<T> list)
        {
            return list != null && list.Count > 0;
        }

        public static bool IsEmpty(this string s)
        {
            return string.IsNullOrEmpty(s);
        }

        /// <summary>
        /// Съкращава текста до дължина, която MessageBox може да покаже.
        /// </summary>
        public static string Cut(this string s)
        {
            if (s == null || s.Length <= MAX_MESSAGE_LENGTH)
            {
                return s;
            }
            return s.Substring(0, MAX_MESSAGE_LENGTH) + "...";
        }

        /// <summary>
        /// Маха подадения край на текста, ако текстът завършва с него.
        /// </summary>
        public static string GetWithRemovedOnEnd(this string s, string end)
        {
            if (s.EndsWith(end))
            {
                return s.Substring(0, s.Length - end.Length);
            }
            return s;
        }

        /// <summary>
        /// Дали обектът е IChangeable, или IToObject, който обвива IChangeable.
        /// </summary>
        public static bool IsObjectIChangeable(this object obj)
        {
            return obj is IChangeable || (obj is IToObject && (obj as IToObject).ToObject is IChangeable);
        }

        public static T To<T>(this object obj)
        {
            return (T)obj;
        }
    }
}
