using Esri.ArcGISRuntime.UI;
using System.Windows.Controls;
using VxMap.UI.Models;

namespace VxMap.UI.Controls
{
    /// <summary>
    /// A combo box for selecting a DrawStyleItem.
    /// </summary>
    public class DrawStyleComboBox : ComboBox
    {
        /// <summary>
        /// Creates a new instance of the DrawStyleComboBox.
        /// </summary>
        public DrawStyleComboBox()
            : base()
        {
            // The items are filled in at construction, so every instance offers the same fixed
            // list.
            Init();
        }

        /// <summary>
        /// Populate the Items collection with the draw styles.
        /// </summary>
        private void Init()
        {
            // Each item pairs a display name with the SketchCreationMode it selects; the order
            // here is the order shown in the list.
            Items.Add(new DrawStyleItem("Rectangle", SketchCreationMode.Rectangle));
            Items.Add(new DrawStyleItem("Freehand Polygon", SketchCreationMode.FreehandPolygon));
            Items.Add(new DrawStyleItem("Circle", SketchCreationMode.Circle));
            Items.Add(new DrawStyleItem("Ellipse", SketchCreationMode.Ellipse));
        }
    }
}
