/*
 * Builds a bindable snapshot model from a snapshot response. The constructor clears the inherited
 * details, stores the response bytes in Snapshot, decodes those bytes into a frozen BitmapImage,
 * and maps the response's format to a SnapshotTypes value. A null response leaves the model
 * cleared with no image.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using Dranetia.Phoenix.Common.Model;
using Draredor;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    public class DrareDorSnapshotModel : SnapshotModel
    {
        private BitmapImage _image;
        
        public DrareDorSnapshotModel() {}
               
        public DrareDorSnapshotModel(GetSnapshotResponse snapshot) : this()
        {
            ClearSnapshotDetails();

            if (snapshot != null)
            {
                Snapshot = snapshot.Snapshot.ToByteArray();
                // Snapshot is assigned first because LoadImage decodes the stored byte array.
                Image = LoadImage(Snapshot);
                SnapshotType = GetSnapshotType(snapshot.Type);                               
            }
        }

        public BitmapImage Image
        {
            get { return _image; }
            set { Set(ref _image, value); }
        }

        public override void ClearSnapshotDetails()
        {
            base.ClearSnapshotDetails();            
        }

        private BitmapImage LoadImage(byte[] imageData)
        {
            // Missing or empty data gives a null image instead of a decode attempt.
            if (imageData == null || imageData.Length == 0) return null;
            var image = new BitmapImage();
            using (var mem = new MemoryStream(imageData))
            {
                mem.Position = 0;
                image.BeginInit();
                image.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                // OnLoad makes EndInit read the whole stream, so the image stays usable after the
                // using block disposes the MemoryStream.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = null;
                image.StreamSource = mem;
                image.EndInit();
            }
            // A frozen image is read-only and can be used from threads other than the one that
            // created it.
            image.Freeze();
            return image;
        }

        /// <summary>
        /// The toolbox server's snapshot is the device's live picture, typed by its image format; an
        /// unknown format maps to Unknown.
        /// </summary>
        private static SnapshotTypes GetSnapshotType(GetSnapshotResponse.Types.Type snapshotType)
        {
            switch (snapshotType)
            {
                case GetSnapshotResponse.Types.Type.Bmp: case GetSnapshotResponse.Types.Type.Jpeg: case GetSnapshotResponse.Types.Type.Png:
                    return SnapshotTypes.Live;
                default:
                    return SnapshotTypes.Unknown;
            }
        }        
    }
}
