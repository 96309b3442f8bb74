using System;

namespace Dranetia.Phoenix.UI.Tucson.Core.JpegPull
{
    /// <summary>
    /// Jpeg-pull video endpoint
    /// </summary>
    public class JpegPullVideoEndPoint : VideoEndPoint
    {
        /// <summary>
        /// Set once in the constructor and exposed read-only.
        /// </summary>
        private readonly IJpegPullController _jpegPullController;

        /// <summary>
        /// The JPEG pull controller.
        /// </summary>
        public IJpegPullController JpegPullController
        {
            get { return _jpegPullController; }
        }

        /// <summary>
        /// Creates a Jpeg-pull video end point.
        /// </summary>
        /// <param name="jpegUri">URI describing the endpoint.</param>
        /// <param name="jpegPullController">Controls the scheduling of pulling the JPEG.</param>
        public JpegPullVideoEndPoint(Uri jpegUri, IJpegPullController jpegPullController) : base(jpegUri)
        {
            // The controller is stored as given, with no null check.
            _jpegPullController = jpegPullController;
        }
    }
}
