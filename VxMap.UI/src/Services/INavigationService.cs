/*
 * Opens the details panel for a map feature or a device placement, opens settings, closes details,
 * and reports whether a given view type is active.
 */
using EsriImpl.Models;
using Esri.ArcGISRuntime.Data;
using System.Threading.Tasks;
using VxMap.Business;
using VxMap.Business.Models;
using VxMap.UI.ViewModels;

namespace VxMap.UI.Services
{
	public interface INavigationService
	{
		Task GoToDetailsPanel(Feature feature, IEsriLayer layer);
		Task GoToDetailsPanel(DevicePlacement devicePlacement);
		void GoToSettingsPanel();
		void CloseDetailsView();
		bool IsViewActive(System.Type type);
	}
}
