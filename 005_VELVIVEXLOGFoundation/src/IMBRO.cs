namespace VELVIVEX.LOG.Foundation
{
    /// <summary>
    /// Marks an object that can be published and reached through Communications (see MBRO).
    /// </summary>
    public interface IMBRO
    {
    }
}
