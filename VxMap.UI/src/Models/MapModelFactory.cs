/*
 * Builds the map model for a drawing from its provider and image type. "esri" drawings become
 * world-map models seeded with the initial viewpoint the repository works out for that drawing;
 * "serenity" drawings become geodatabase models or, for the raster-like image types, raster
 * models. The settings object is read once in the constructor and that same instance is passed,
 * with the repository, logger, file access and tooltip factory, to every model created; raster
 * models get no renderer factory.
 */
using System;
using Common.Logging;
using Common.IO;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Enums;
using VxMap.Business.Models;
using VxMap.Business.Services;
using VxMap.UI.Services;
using VxMap.VxAPI.Models;
using VxMap.VxAPI.Services;
using Interfaces.Models;
using EsriImpl.Models;
using EsriImpl.Renderers;

namespace VxMap.UI.Models
{
    public class MapModelFactory : IMapModelFactory
    {
        public MapModelFactory(
            VxRepository repository,
            ILogger logger,
            IFileIO fileIo,
            IFeatureTooltipFactory tooltipFactory,
            SettingsManager settingsManager,
            RendererFactory rendererFactory)
        {
            // Keeps a reference to the SettingsModel itself, so values SettingsManager later
            // copies into it are seen by every model.
            _settings = settingsManager.Settings;
            _repository = repository;
            _logger = logger;
            _fileIo = fileIo;
            _tooltipFactory = tooltipFactory;
            _rendererFactory = rendererFactory;
        }

        public MapModel CreateMapModel(ISerDrawing drawing)
        {
            // Provider matching is exact and case-sensitive, so "Esri" falls through to the final
            // exception.
            if (drawing.Provider == "esri")
            {
                // Only this branch asks the repository for a starting viewpoint; the other
                // branches do not set one here.
                var viewpointModel = _repository.GetInitialWorldMapView(drawing);

                var model = new WorldMapModel(_logger, _fileIo, drawing, _repository, _tooltipFactory, _settings, _rendererFactory);
                model.InitialMapViewpointModel = viewpointModel;
                return model;
            }

            if (drawing.Provider == "serenity")
            {
                if (drawing.ImageType == DrawingImageType.Geodatabase)
                {
                    return new GeodatabaseMapModel(_logger, _fileIo, drawing, _repository, _tooltipFactory, _settings, _rendererFactory);
                }

                // The images the repository lists as maps (JPEG, PNG, TIFF) are raster maps.
                if (drawing.ImageType == DrawingImageType.Raster || drawing.ImageType == DrawingImageType.RasterNightVision ||
                    drawing.ImageType == DrawingImageType.Jpeg || drawing.ImageType == DrawingImageType.Png || drawing.ImageType == DrawingImageType.Tiff)
                {
                    return new RasterMapModel(_logger, _fileIo, drawing, _repository, _tooltipFactory, _settings);
                }

                // Serenity drawings of any other image type get NotSupportedException, distinct
                // from the NotImplementedException for an unknown provider.
                throw new NotSupportedException("Only raster and geodatabase maps are supported at this time.");
            }

            throw new NotImplementedException("Only drawings with an 'esri' or 'serenity' provider are supported.");
        }

        private readonly VxRepository _repository;
        private readonly ILogger _logger;
        private readonly IFileIO _fileIo;
        private readonly IFeatureTooltipFactory _tooltipFactory;
        private readonly IEsriSettings _settings;
        private readonly RendererFactory _rendererFactory;
    }
}
