/*
 * Shows a data source info view inside a hover panel, building it when the hover content becomes
 * visible and tearing it down when it is hidden. OnInitialized subscribes the visibility and
 * data-context handlers, and the panel stays enabled only while it has a data context. On show,
 * the DataContext is mapped to an ISerDataSource from one of four accepted shapes, and the static
 * factory, resolved once in the static constructor, builds the view model. Setting AutoClosePanel
 * to true runs the panel's close command.
 */
using Unity;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Prime.SourceList.FolderView;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces;
using System;
using System.Windows;
using Dranetia.Phoenix.UI.Core.Components.Panels;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    public class DataSourceInfoHoverContentPanel : HoverContentPanel
    {
        /// <summary>
        /// Shared by every instance and filled once in the static constructor, so a resolve failure
        /// there makes the whole type unusable.
        /// </summary>
        private static readonly Dranetia.Phoenix.UI.Util.IHoverContentPanelViewModelFactory _factory;
        /// <summary>
        /// Typed view over HoverContent that reads as null when the content is absent or of another
        /// type, which is how the visibility handler knows it must build a new view.
        /// </summary>
        private DataSourceInfoView DataSourceInfoView
        {
            get
            {
                return HoverContent as DataSourceInfoView;
            }
            set { HoverContent = value; }
        }

        /// <summary>
        /// Null when there is no view or its DataContext is not a DataSourceInfoViewModel; the show
        /// path relies on it being non-null right after the view is built.
        /// </summary>
        private DataSourceInfoViewModel DataSourceInfoViewModel
        {
            get
            {
                return (DataSourceInfoView == null)
                           ? null
                           : DataSourceInfoView.DataContext as DataSourceInfoViewModel;
            }
        }
        public static readonly DependencyProperty AutoClosePanelProperty =
        DependencyProperty.Register("AutoClosePanel", typeof(bool), typeof(HoverContentPanel), new FrameworkPropertyMetadata(false, AutoClosePanelPropertyChanged));

        static DataSourceInfoHoverContentPanel()
        {
            _factory = CommonServiceLocator.ServiceLocator.Current.GetInstance<Unity.IUnityContainer>().Resolve<IHoverContentPanelViewModelFactory>();
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DataSourceInfoHoverContentPanel), new FrameworkPropertyMetadata(typeof(DataSourceInfoHoverContentPanel)));
        }

        protected override void HoverContentPanel_Loaded(object sender, RoutedEventArgs e)
        {
            base.HoverContentPanel_Loaded(sender, e);

            // this panel requires data context on the form
            IsEnabled = (DataContext == null) == false;
        }

        private void DataSourceInfoHoverContentPanel_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Keeps IsEnabled in step when the DataContext is set or cleared later, which the
            // Loaded check alone would miss.
            IsEnabled = (DataContext == null) == false;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            HoverContentIsVisibleChanged += DataSourceInfoHoverContentPanel_HoverContentIsVisibleChanged;
            DataContextChanged += DataSourceInfoHoverContentPanel_DataContextChanged;
        }

        private void DataSourceInfoHoverContentPanel_HoverContentIsVisibleChanged(object sender, EventArgs e)
        {
            if (IsHoverContentVisible)
            {
                // A view is created only on the first show after a hide; repeated visible
                // notifications reuse it and only reopen it.
                if (DataSourceInfoView == null)
                {
                    DataSourceInfoView = new DataSourceInfoView();
                    ISerDataSource dataSource = null;
                    // Example: a VideoCellViewModel context yields its DataSource, while any other
                    // context type leaves dataSource null.
                    if (DataContext is ISerDataSource)
                        dataSource = DataContext as ISerDataSource;
                    else if (DataContext is VideoCellViewModel)
                        dataSource = ((VideoCellViewModel)DataContext).DataSource;
                    else if (DataContext is OccDataSourceModel)
                        dataSource = ((OccDataSourceModel)DataContext).SerDataSource;
                    else if (DataContext is DataSourceTreeNodeModel)
                        dataSource = ((DataSourceTreeNodeModel)DataContext).DataSource;
                    // Throws when the DataContext is null or matches none of the four shapes
                    // above.
                    if (dataSource == null)
                        throw new ArgumentNullException();
                    DataSourceInfoView.DataContext = _factory.NewDataSourceInfoViewModel(dataSource, true, false);
                    DataSourceInfoView.ParentHoverContentPanel = this;
                }
                // Set on every show, including when the view already existed.
                DataSourceInfoViewModel.IsOpen = true;
            }
            else
            {
                // The view model is captured first because clearing the view's DataContext makes
                // DataSourceInfoViewModel return null; the view is then detached and dropped, and
                // Cleanup runs last on the captured instance.
                if (DataSourceInfoViewModel != null)
                {
                    var viewModel = DataSourceInfoViewModel;
                    DataSourceInfoView.DataContext = null;
                    DataSourceInfoView.ViewModel = null;
                    DataSourceInfoView = null;
                    viewModel.Cleanup();
                }
            }
        }

        /// <summary>
        /// Acts only on a change to true, and setting false does nothing; any HoverContentPanel
        /// that receives the property has its ClosePopupCommand run with a null parameter.
        /// </summary>
        private static void AutoClosePanelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var newValue = (bool)e.NewValue;
            if (newValue)
            {
                var hoverContentPanel = d as HoverContentPanel;
                if (hoverContentPanel != null)
                {
                    hoverContentPanel.ClosePopupCommand.Execute(null);
                }
            }
        }

        public bool AutoClosePanel
        {
            get { return (bool)GetValue(AutoClosePanelProperty); }
            set { SetValue(AutoClosePanelProperty, value); }
        }
    }
}
