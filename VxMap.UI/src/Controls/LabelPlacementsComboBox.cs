using System.Windows.Controls;
using VxMap.UI.Models;

namespace VxMap.UI.Controls
{
    /// <summary>
    /// A combo box for selecting a LabelItem.
    /// </summary>
    public class LabelPlacementsComboBox : ComboBox
    {
        /// <summary>
        /// Creates a new instance of the LabelPlacementsComboBox.
        /// </summary>
        public LabelPlacementsComboBox()
            : base()
        {
            // The list is fixed at construction; each item maps a display name to a server point
            // label placement value.
            Init();
        }

        /// <summary>
        /// Populate the Items collection with the label placements.
        /// </summary>
        private void Init()
        {
            // Add server point label placements.
            // Reference: http://resources.arcgis.com/en/help/rest/apiref/pointsymbol.html
            Items.Add(new LabelItem("Above Left", "esriServerPointLabelPlacementAboveLeft"));
            Items.Add(new LabelItem("Above Center", "esriServerPointLabelPlacementAboveCenter"));
            Items.Add(new LabelItem("Above Right", "esriServerPointLabelPlacementAboveRight"));
            Items.Add(new LabelItem("Below Left", "esriServerPointLabelPlacementBelowLeft"));
            Items.Add(new LabelItem("Below Center", "esriServerPointLabelPlacementBelowCenter"));
            Items.Add(new LabelItem("Below Right", "esriServerPointLabelPlacementBelowRight"));
            // "None" carries an empty placement value rather than null.
            Items.Add(new LabelItem("None", ""));
        }
    }
}
