using System;
using System.Threading.Tasks;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// Performs tasks that integrate Immersion <=> Southpaw Pro tools
    /// </summary>
    public interface IDrareDorManager : IDisposable
    {
        /// <summary>
        /// Opens the Pro Tools app and passes it a Data Source info object containing
        /// the necessary URI and video session type for launching a Southpaw Pro video session
        /// </summary>
        /// <param name="serDataSource"></param>
        /// <returns></returns>
        Task Open(ISerDataSource serDataSource);

        /// <summary>
        /// Opens the Pro Tools app for the given <see cref="UI.Tab.TabContainerViewModelBase"/>.  The assumption is that
        /// the Dranetia Tools app has been opened via this manager already.
        /// </summary>
        /// <returns></returns>
        Task Open();


        /// <summary>
        /// Whether or not the standard install of Southpaw Pro is installed
        /// </summary>
        bool AppExists { get; }
    }
}
