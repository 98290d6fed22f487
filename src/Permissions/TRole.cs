namespace Normevio.Permissions
{
    /// <summary>Роля на потребител.</summary>
    public class TRole
    {
        public int ID { get; set; }
    }
}
