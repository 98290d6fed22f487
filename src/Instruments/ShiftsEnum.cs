/*
 * Byte enum of shifts whose Description texts EnumTools.GetDescription returns; Regular is 0, the
 * default, and Unknown is 255.
 */
using System.ComponentModel;

namespace Normevio.Instruments
{
    public enum ShiftsEnum : byte
    {
        [Description("Неопределена")]
        Unknown = 255,

        [Description("Редовна")]
        Regular = 0,

        [Description("Първа")]
        First = 1,

        [Description("Втора")]

        Second = 2,

        [Description("Трета")]
        Third = 3
    }
}
