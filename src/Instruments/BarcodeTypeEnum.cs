namespace Normevio.Instruments
{
    public enum BarcodeTypeEnum : byte
    {
        /// <summary>
        /// Invalid uses 255 so it stays apart from the real types 1 to 5.
        /// </summary>
        Invalid = 255,
        Login = 1,              // Format Ex.: L0024
        WorkPlace = 2,          // Format Ex.: WP018
        Question = 3,           // Format Ex.: 3{2})
        Defect = 4,             // Format Ex.: DS157
        Shift = 5               // Format Ex.: S1
    }
}
