namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Phoenix.Common.Collections;
    using Dranetia.Phoenix.DrareDor.Models;

    /// <summary>
    /// Contract for the driver and recorder lists of the tool. MasterList and AvailableDriversList
    /// share the element type and key type, so one can be passed where the other was meant without
    /// a compile error. Callers should await Load before reading the lists, and use GetRecorder for
    /// a recorder that may not be in RecordersList yet, since it can go to the server.
    /// </summary>
    public interface IDriverListManager
    {
        #region PROPERTIES

        /// <summary>
        /// Gets the master list of about available dranetia camera.
        /// </summary>
        ObservableKeyedList<string, DriverSettingsModel> MasterList { get; }

        /// <summary>
        /// Gets the master list of about available dranetia recorders.
        /// </summary>
        ObservableKeyedList<string, DrareDorDataStorageModel> RecordersList { get; }

        /// <summary>
        /// Gets the master list of about available dranetia camera.
        /// </summary>
        ObservableKeyedList<string, DriverSettingsModel> AvailableDriversList { get; }

        /// <summary>
        /// Gets list of drivers that the user can add.  
        /// Does not include Virtualized drivers (available in the VxEdge or VxCamera).  
        /// </summary>
        IEnumerable<DriverSettingsModel> DriversSelectableByUser { get; }

        #endregion

        /// <summary>
        /// Loads the data
        /// </summary>
        Task Load();

        /// <summary>
        /// Returns the requested recorder if available, fetches from the server if needed.
        /// </summary>
        Task<DrareDorDataStorageModel> GetRecorder(string recorderId);
    }
}
