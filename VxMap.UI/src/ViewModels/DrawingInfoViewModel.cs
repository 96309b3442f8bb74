/*
 * Holds a drawing object for display, raising a change notification when it is replaced, alongside
 * a Name that raises no notification when set.
 */
using System;

using Common.ViewModel;
using Dranetia.Phoenix.Common;

using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;

using Interfaces;

using Dranetia.Serenity.Interfaces;

using VxMap.UI.Resources;

namespace VxMap.UI.ViewModels
{
    public class DrawingInfoViewModel : NotifyPropertyChangedBase
    {
        private ISerDrawing _drawing;

        public DrawingInfoViewModel()
        {
        }

        public ISerDrawing Drawing
        {
            get { return _drawing; }
            set { Set(ref _drawing, value); }
        }

        public String Name { get; set; }
    }
}
