/*
 * Drop target for the data source list: it accepts data source tree nodes dragged from the folder
 * tree and asks the view model to move them into the list.
 */
namespace Dranetia.Phoenix.UI.Tags.DragDrop
{
    using GongSolutions.Wpf.DragDrop;
    using System.Windows;
    using Dranetia.Phoenix.UI.Prime.SourceList.FolderView;

    public class DataSourceListDropHandler : IDropTarget
    {
        private FolderTagsViewModel _viewModel;

        public DataSourceListDropHandler(FolderTagsViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        void IDropTarget.DragOver(IDropInfo dropInfo)
        {
            // Set on every drag-over, whatever is being dragged; Drop sets it back to false once
            // the move has been awaited.
            _viewModel.AutoCloseDataSourceDetailPanel = true;
            var fromNode = dropInfo.Data as DataSourceTreeNodeModel;

            if (fromNode == null)
            {
                dropInfo.Effects = DragDropEffects.None;
                return;
            }
            
            if (fromNode != null)
            {
                dropInfo.Effects = DragDropEffects.Move;
            }
            else
            {
                dropInfo.Effects = DragDropEffects.None;
            }    
        }
        async void IDropTarget.Drop(IDropInfo dropInfo)
        {
            // Drop accepts any TreeNodeModel, a wider type than the one DragOver allows.
            var fromNode = dropInfo.Data as TreeNodeModel;
            if (fromNode != null)
            {
                await _viewModel.MoveDataSourceFromTreeToList(fromNode);
            }

            _viewModel.AutoCloseDataSourceDetailPanel = false;
        }
    }
}
