/*
 * Extends IVxLayer with its ArcGIS layer, a tooltip element built per feature, and a lookup of a
 * feature by Guid that returns a Maybe.
 */
using System;
using System.Windows;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Mapping;
using Interfaces;
using VxMap.API.Util;

namespace EsriImpl.Models
{
    public interface IEsriLayer : IVxLayer
    {
        UIElement GetToolTip(Feature identifiedFeature);

        Maybe<Feature> GetFeatureById(Guid id);

        Layer Layer { get; }
    }
}
