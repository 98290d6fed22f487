namespace Normevio.Permissions
{
    /// <summary>Право на роля за един контрол.</summary>
    public class TPermission
    {
        public TControl Control { get; set; }
        public bool ReadOnly { get; set; }
        public bool Hidden { get; set; }
    }
}
