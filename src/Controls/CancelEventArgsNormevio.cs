/*
 * Extends CancelEventArgs with an error message, original and formatted text, and a value.
 */
using System.ComponentModel;

namespace Normevio.Controls
{
    public class CancelEventArgsNormevio: CancelEventArgs
    {
        public string ErrMessage { get; set; }
        public string FormatedValue { get; set; }
        public string OriginalValue { get; set; }
        public object Value { get; set; }
    }
}
