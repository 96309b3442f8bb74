using Dranetia.Phoenix.UI.Cell.Util;
using Dranetia.Phoenix.UI.ViewModel;


namespace Dranetia.Phoenix.UI.Cell
{
	/// <summary>
	///     Defines the UI for a video cell.
	///     Hosts the actual video player, AKA video element.
	/// </summary>
	public class VideoCellViewModel : VideoCellViewModelBase
	{
        /// <summary>
        ///     Initializes a new instance of the <see cref="VideoCellViewModel" /> class.
        /// </summary>
        /// <param name="viewModelContext">This context is used to manage the synchronization context and initial data</param>
        /// <param name="videoCellEnvironment"> An enum that describes the environment the cell is in, i.e. or a playback or maximized mode </param>
        public VideoCellViewModel(ViewModelContext viewModelContext, VideoCellEnvironment videoCellEnvironment) : base(viewModelContext, videoCellEnvironment)
        {
        }
        /// <summary>Returns a <see cref="T:System.String" /> that represents the current <see cref="T:System.Object" />.</summary>
        /// <returns>A <see cref="T:System.String" /> that represents the current <see cref="T:System.Object" />.</returns>
        public override string ToString() => $"[VideoCellViewModel: \"{DataSource?.Name}\" index={CellDefinition?.Index}]";
	}
}
