/*
 * Byte enum whose members take values 0 to 4; Undefined is 0, the default.
 */
namespace Normevio.Instruments
{
    public enum AnswerEnum : byte
    {
        Undefined,
        Yes,
        No,
        OK,
        Cancel
        /*
         Answer: 
              {1} -> yes
              {2} -> no
              {3} -> ok
              {4} -> cancel
        */
    }
}
