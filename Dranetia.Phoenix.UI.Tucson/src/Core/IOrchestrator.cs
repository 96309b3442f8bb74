using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using NodaTime;
using Duration = NodaTime.Duration;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// This is a convenience abstraction used to expose server level functionality
    /// to the view model layer of the Tucson 2 application
    /// </summary>
    public interface IOrchestrator
    {
        /// <summary>
        /// Shows whether StartAsync has completed; Stop undoes it.
        /// </summary>
        bool IsStarted { get; }
        bool HasEnhancedDecoders { get; }

        Task StartAsync(string vncPassword);

        void Stop();

        void Register(ILayer window);
        List<Rect> GetDecoderScreenBounds();

        /// <summary>
        /// Returns decoder ids whose clock differs from local time by more than maxDivergence.
        /// </summary>
        Task<IDictionary<int, Duration>> GetDecodersWithDivergentTime(Duration maxDivergence);

        /// <summary>
        /// Lists each decoder whose resolution does not match, together with the size reported for
        /// it.
        /// </summary>
        Task<IDictionary<Decoder, Size>> GetMismatchedDecoderResolutions();

        /// <summary>
        /// Clears only the graphic layer with the given id.
        /// </summary>
        void ClearGraphicLayer(int layerId);
    }
}
