using System.Threading.Tasks;
using CommonServiceLocator;

namespace Dranetia.Phoenix.Common.Util
{
    /// <summary>Keeps track of objects that hold much memory (windows, video) and frees memory when asked.</summary>
    public interface IMemoryManager
    {
        /// <summary>Tracks the object; the key given back undoes it through <see cref="Unregister"/>.</summary>
        string Register(object obj);

        bool Unregister(string registrationKey);

        Task CleanupAsync();
    }

    /// <summary>The program's memory manager, as its container holds it.</summary>
    public static class MemoryManager
    {
        public static IMemoryManager INSTANCE => ServiceLocator.Current.GetInstance<IMemoryManager>();
    }
}
