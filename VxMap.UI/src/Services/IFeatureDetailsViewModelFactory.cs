/*
 * Creates the details view models for cameras, TPL features and access points, each given a
 * navigation service.
 */
using EsriImpl.Models;
using Dranetia.Phoenix.Common.Logging;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using VxMap.UI.Infrastructure;
using VxMap.UI.ViewModels;
using VxMap.Business;
using EsriModel = VxMap.Business.Models;
using VxModel = VxMap.VxAPI.Models;
using VxMap.API;
using Dranetia.Phoenix.Interfaces;
using VxMap.UI.Controls;

namespace VxMap.UI.Services
{
	/// <summary>
	/// Information building service
	/// </summary>
	public interface IFeatureDetailsViewModelFactory
	{
		/// <summary>
		/// Camera and access-point details are looked up by id and built asynchronously.
		/// </summary>
		Task<CameraInfoViewModel> GetCameraDetailsViewModel(string dataSourceId, INavigationService navService);
		/// <summary>
		/// Built synchronously from a feature already in hand, together with the layer it belongs
		/// to.
		/// </summary>
		TplDetailsViewModel GetTplDetailsViewModel(Feature feature, IEsriLayer layer, INavigationService navService);
		Task<AccessPointDetailsViewModel> GetAccessPointDetailsViewModel(string accessPointId, INavigationService navService);
	}
}
