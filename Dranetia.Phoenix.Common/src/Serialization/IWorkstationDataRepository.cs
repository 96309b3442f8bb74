namespace Dranetia.Phoenix.Common.Serialization
{
    /// <summary>Loads and saves the <see cref="Serialization.WorkstationData"/> of this workstation.</summary>
    public interface IWorkstationDataRepository
    {
        /// <summary>The data last loaded, or null before the first <see cref="Load"/>.</summary>
        WorkstationData WorkstationData { get; }

        /// <summary>Reads the file anew; a missing or unreadable file gives fresh data.</summary>
        WorkstationData Load();

        /// <summary>Writes <see cref="WorkstationData"/> (loading it first if needed).</summary>
        void Save();
    }
}
