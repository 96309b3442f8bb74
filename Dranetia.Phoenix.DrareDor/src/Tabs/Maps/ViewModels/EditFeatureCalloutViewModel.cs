/*
 * Edits one map marker feature from a callout. The starting angle comes from the feature's angle
 * attribute. Each angle change is written back to the feature and sent to the collection table.
 * Deleting removes the feature from the table, and both paths record it in the table's
 * DeletedFeatures or UpdatedFeatures list.
 */
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Data;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Collections;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels
{
    public class EditFeatureCalloutViewModel : EditFeatureCalloutViewModelBase
    {
        private readonly Feature _feature;
        private readonly ResourceFeatureCollectionTable _collectionTable;

        /// <summary>
        /// The angle attribute is unboxed straight to float, so it must hold a float or the cast
        /// throws.
        /// </summary>
        public EditFeatureCalloutViewModel(Feature feature, ResourceFeatureCollectionTable collectionTable) : base(
            (float)feature.GetAttributeValue(MarkerFields.AngleField))
        {
            _feature = feature;
            _collectionTable = collectionTable;
        }

        protected override async Task ExecuteDeleteCommand(ICloseable closeable)
        {
            await _collectionTable.DeleteFeatureAsync(_feature);
            // The feature is recorded after the table delete finishes, and the callout closes only
            // once both steps are done.
            _collectionTable.DeletedFeatures.Add(_feature);

            closeable.Close();
        }

        protected override void OnAngleChanged()
        {
            _feature.SetAttributeValue(MarkerFields.AngleField, Angle);
            _feature.SetAttributeValue(MarkerFields.IsDirtyField, 1);
            // The update is not awaited, and its continuation adds the feature to UpdatedFeatures
            // whenever the update task ends.
            _collectionTable.UpdateFeatureAsync(_feature).ContinueWith(t => { _collectionTable.UpdatedFeatures.Add(_feature); });
        }
    }
}
