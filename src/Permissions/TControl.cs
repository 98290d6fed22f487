namespace Normevio.Permissions
{
    /// <summary>Контрол с права; ID е стойността в Tag-а на контрола.</summary>
    public class TControl
    {
        public int ID { get; set; }
    }
}
