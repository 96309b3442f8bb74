/*
 * Layer view model that accepts only camera layer models and rejects any other model with
 * ArgumentOutOfRangeException after the base constructor has already run.
 */
using System;

using Interfaces.Models;

namespace VxMap.UI.ViewModels
{
    public class CameraLayerViewModel : LayerViewModel
    {
        public CameraLayerViewModel(ILayerModel layerModel) : base(layerModel)
        {
            if (!(layerModel is ICameraLayerModel))
            {
                throw new ArgumentOutOfRangeException(nameof(layerModel), $"Model is not of type {nameof(ICameraLayerModel)}.");
            }
        }
    }
}
