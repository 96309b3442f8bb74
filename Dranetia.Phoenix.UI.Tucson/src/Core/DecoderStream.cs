namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// DecoderStream is a representation of a video stream on a decoder.
    /// It is uniquely identified by the decoder IP and ID
    /// </summary>
    public class DecoderStream : System.IEquatable<DecoderStream>
    {
        #region Public Properties

        public DecoderBase Decoder { get; }

        public int ID { get;  }

        #endregion Public Properties

        #region Constructors

        public DecoderStream(DecoderBase decoder, int id)
        {
            this.Decoder = decoder;
            this.ID = id;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Equality uses the ID and the decoder IP, not the decoder reference. Two decoder objects
        /// with the same IP count as one decoder here.
        /// </summary>
        public bool Equals(DecoderStream other)
        {
            if (other == null)
            {
                return false;
            }

            return other.ID.Equals(this.ID) && other.Decoder.IP.Equals(this.Decoder.IP);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as DecoderStream);
        }

        /// <summary>
        /// Built from the same two fields as Equals, so equal streams hash the same. Keep the two
        /// methods in step.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ID.GetHashCode() + this.Decoder.IP.GetHashCode();
        }

        #endregion Public Methods
    }
}
