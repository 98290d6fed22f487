/*
 * Byte enum of field kinds; Undefined is first, so its value 0 is the default.
 */
#region usings

#endregion

namespace Normevio.Controls
{
    public enum FieldType : byte
    {
        Undefined,
        Decimal,
        Int32,
        Int16,
        Byte,
        Int64,
        String,
        Phone,
        eMail,
        Date,
    }
}
