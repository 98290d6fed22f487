namespace Normevio.Permissions
{
    /// <summary>Потребител, намерен по паролата си.</summary>
    public class TUser
    {
        public int OperatorCode { get; set; }
        public TRole Role { get; set; }
    }
}
