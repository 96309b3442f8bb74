/*
 * Base for map feature callouts that edit a marker's rotation and delete it; subclasses supply
 * what DeleteCommand does and how a new angle is applied.
 */
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Messages;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Views;
using EsriIcons = Esri.ArcGISRuntime.Symbology;
using Newtonsoft.Json;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels
{
    public abstract class EditFeatureCalloutViewModelBase : CommonViewModelBase
    {
        private float _angle;

        /// <summary>
        /// The starting angle goes straight into the field, so OnAngleChanged is not raised during
        /// construction.
        /// </summary>
        public EditFeatureCalloutViewModelBase(float angle)
        {
            DeleteCommand = new AsyncDelegateCommand<ICloseable>(ExecuteDeleteCommand);
            _angle = angle;
        }

        public virtual AsyncDelegateCommand<ICloseable> DeleteCommand { get; }

        public virtual float Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                // OnAngleChanged runs only when Set reports a real change, so assigning the
                // current angle again does nothing.
                if (Set(ref _angle, value))
                {
                    OnAngleChanged();
                }
            }
        }

        protected abstract void OnAngleChanged();

        protected abstract Task ExecuteDeleteCommand(ICloseable closeable);
    }
}
