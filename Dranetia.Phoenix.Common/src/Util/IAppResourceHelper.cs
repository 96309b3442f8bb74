using System.Windows;
using System.Windows.Media;

namespace Dranetia.Phoenix.Common.Util
{
    /// <summary>Looks up the images that the program's resource dictionaries hold, by key.</summary>
    public interface IAppResourceHelper
    {
        ImageSource GetImage(string key);
    }

    /// <summary><see cref="IAppResourceHelper"/> over the running application's resources.</summary>
    public class AppResourceHelper : IAppResourceHelper
    {
        public ImageSource GetImage(string key) =>
            key == null ? null : Application.Current?.TryFindResource(key) as ImageSource;
    }
}
