namespace VELVIVEX.ResourceManagement.Foundation.Private
{
    /// <summary>
    /// The program's resource manager for one kind of user interface element T.
    /// </summary>
    public interface IResourceManager<T>
    {
        void ApplyResources(T obj);

        System.Drawing.Image GetImage(string name);

        System.Windows.Media.ImageSource GetImageSource(System.Uri uri);

        string GetLocalizedString(T obj, string key);

        ILocalizedStrings GetLocalizedStrings(T obj);
    }

    /// <summary>
    /// The localised texts of one element.
    /// </summary>
    public interface ILocalizedStrings
    {
        string GetString(string key);
    }
}
