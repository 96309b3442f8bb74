/*
 * Splits drags by payload. Launch content goes to the SequenceListControl as a data-source drop,
 * and any other data falls back to the base reorder-and-save logic.
 */
using GongSolutions.Wpf.DragDrop;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using Dranetia.Phoenix.PluginHostInterfaces;

namespace Mapping.DragDropSortList
{
    public class SequenceListControlDropHandler : ListControlDragDrop
    {
        public SequenceListControlDropHandler(SequenceListControl listControl, System.Type dropTargetAdornerType)
            : 
        base(listControl, dropTargetAdornerType)
        {
            _sequenceListControl = listControl;
        }

        public override void DragOver(IDropInfo dropInfo)
        {
            var dataObject = dropInfo.Data as IDataObject;
            // Valid launch content that holds no LaunchDataSource, such as only a
            // LaunchContentPlugin, is neither accepted nor passed to the base, so its effects stay
            // unset.
            if (dataObject != null && dataObject.IsValidLaunchContent() == true)
            {
                var dsData = dataObject.GetValidLaunchContent().Where(x => x is LaunchDataSource);
                if (dsData.Any())
                {
                    AcceptDragOver(dropInfo);
                    return;
                }
            }
            else // legacy sequence support
            {
                base.DragOver(dropInfo);
            }
        }

        public override void Drop(IDropInfo dropInfo)
        {
            var dataObject = dropInfo.Data as IDataObject;
            if (dataObject != null && dataObject.IsValidLaunchContent() == true)
            {
                // The filter keeps LaunchDataSource and its subclasses such as
                // LaunchOverlayPlugin. The list is passed on even when empty.
                var dsData = dataObject.GetValidLaunchContent().Where(x => x is LaunchDataSource).Cast<LaunchDataSource>();
                List<LaunchDataSource> droppedDataSources = dsData.ToList<LaunchDataSource>();
                // This path skips base.Drop, so no before-drop check, no item move and no saved
                // drawing order take place.
                _sequenceListControl.HandleDroppedDataSources(dropInfo, droppedDataSources);
            }
            else // legacy list support
            {
                base.Drop(dropInfo);
            }
        }

        SequenceListControl _sequenceListControl;
    }
}
