/*
 * Picks the map marker image for a data source model by appending an optional suffix to the
 * model's icon name. It then loads that name through an image helper. The helper can be injected
 * or created by default.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    public class DataSourceToMapMarkerIconConverter : IValueConverter
    {
        private readonly IAppResourceHelper _iconHelper;

        /// <summary>
        /// Appended to SourceImageIconName to pick a variant of the image. When the suffix is left
        /// null, string concatenation treats it as empty, so the plain icon name is used.
        /// </summary>
        public string ImageSuffix { get; set; }

        public DataSourceToMapMarkerIconConverter(IAppResourceHelper iconHelper)
        {
            _iconHelper = iconHelper;
        }

        /// <summary>
        /// XAML can only create a converter through its parameterless constructor, so this one
        /// builds its own AppResourceHelper.
        /// </summary>
        public DataSourceToMapMarkerIconConverter()
        {
            _iconHelper = new AppResourceHelper();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and any value that is not a DrareDorDataSourceModel end here. Binding.DoNothing
            // leaves the current image untouched instead of clearing it.
            if (!(value is DrareDorDataSourceModel))
            {
                // Don't change the Image source for a null model.
                return Binding.DoNothing;
            }

            DrareDorDataSourceModel dataSourceModel = (DrareDorDataSourceModel)value;

            // Example: icon name "Camera" with ImageSuffix "Selected" asks the helper for
            // "CameraSelected".
            return _iconHelper.GetImage(dataSourceModel.SourceImageIconName + ImageSuffix);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
