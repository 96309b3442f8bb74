namespace Dranetia.Phoenix.UI.Tucson.Core.JpegPull
{
    /// <summary>
    /// A JpegVideoDetail is a VideoDetail that also carries an Id for the stream.
    /// </summary>
    public class JpegVideoDetail : VideoDetail
    {
        #region Public Properties

        /// <summary>
        /// Identifier of the stream.
        /// </summary>
        public int ID { get; set; }

        #endregion Public Properties
    }
}
