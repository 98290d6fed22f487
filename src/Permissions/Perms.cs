namespace Normevio.Permissions
{
    /// <summary>
    /// A default instance has both flags false, so the control stays visible and editable.
    /// </summary>
    public struct Perms
    {
        /// <summary>
        /// If this field is set, the control is hidden
        /// </summary>
        public bool Hidden;

        /// <summary>
        /// If this field is set, the control is set readOnly
        /// </summary>
        public bool ReadOnly;
    }
}
