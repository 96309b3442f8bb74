/*
 * Wizard model for editing an existing map; its only addition is a Clear override that returns the
 * inherited wizard state to a blank starting point.
 */
using System.Windows;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Microsoft.Win32;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.Interfaces;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Models
{
    public class EditMapWizardModel : WizardModel
    {
        /// <summary>
        /// Empties all four collections, turns off the loading and new-map flags, sets the upload
        /// result to Success and blanks the map name and geodatabase path.
        /// </summary>
        public override void Clear()
        {
            CadFiles.Clear();
            IncludedLayers.Clear();
            CameraLayers.Clear();
            AllDrawings.Clear();
            IsLoading = false;
            NewMapSelected = false;
            UploadResult = OperationResult.Success;
            NewMapName = string.Empty;
            GeoDatabasePath = string.Empty;
        }
    }
}
