// Placeholder for WPF's PresentationCore, which does not exist under Mono. Mono refuses to load a
// class whose method signatures name a missing type, so these two empty types let the classes
// that name them load; the WPF calls themselves do not run here.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace System.Windows.Media
{
    public class ImageSource
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage
    {
    }
}
