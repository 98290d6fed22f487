/*
 * Internal contract pairing a WinForms Label with two string properties, uLText and uText.
 */
using System.Windows.Forms;

namespace Normevio.Controls
{
    internal interface IUNormevioControl
    {
        string uLText { get; set; }
        Label uLabel { get; set; }
        string uText { get; set; }
    }
}
