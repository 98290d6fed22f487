using System;

namespace Normevio.Configurations
{
    /// <summary>
    /// Настройки, които извикващата програма подава на библиотеката.
    /// </summary>
    public static class NormevioLibConfiguration
    {
        /// <summary>
        /// Записва грешките на библиотеката в лога на извикващата програма.
        /// </summary>
        public static Action<string> LogError { get; set; }

        /// <summary>
        /// Баркод скенерът на извикващата програма; null, ако няма скенер.
        /// </summary>
        public static IScanner Scanner { get; set; }
    }
}
