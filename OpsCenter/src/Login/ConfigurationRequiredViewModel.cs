/*
 * Drives the screen shown while the workstation still needs configuration. It offers three ways
 * forward: exit after a confirmation, open workstation configuration after a local admin login, or
 * load an XML configuration file. The file can be chosen in an open-file dialog or dropped onto
 * the view. A loaded file is deserialized into a LoadConfigurationModel, wrapped in a
 * LoadConfigurationModelMessage and sent on the default Messenger once the admin login succeeds,
 * just before the configure-workstation window is shown. The four drag commands share
 * AcceptConfigFileDrop and _dropFile: enter validates and records the file, over rejects while
 * nothing is accepted, and leave or drop resets both.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.Prime.Configuration;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Login
{
    public class ConfigurationRequiredViewModel : SeViewModelBase
    {
        #region Private Fields

        private ILoginManager _loginManager;

        private IGlobalWindowManager _globalWindowManager;
        /// <summary>
        /// True only between a drag enter that passed ValidConfigFileDrop and the following leave
        /// or drop; setting it to false through the property also clears _dropFile.
        /// </summary>
        private bool _acceptConfigFileDrop;
        /// <summary>
        /// Path of the single .xml file seen on the last accepted drag enter; only
        /// ValidConfigFileDrop writes it and only the drop handler reads it.
        /// </summary>
        private string _dropFile;
        #endregion
        #region Public Properties

        public GalaSoft.MvvmLight.Command.RelayCommand ExitCommand { get; private set; }

        public GalaSoft.MvvmLight.Command.RelayCommand LoadConfigureFileCommand { get; private set; }
        public GalaSoft.MvvmLight.Command.RelayCommand ShowConfigurationCommand { get; private set; }
        /// <summary>
        /// The drag commands take the raw DragEventArgs so their handlers can set Effects and
        /// Handled on the event directly.
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<DragEventArgs> DragConfigFileEnterCommand { get; private set; }
        public GalaSoft.MvvmLight.Command.RelayCommand<DragEventArgs> DragConfigFileOverCommand { get; private set; }
        public GalaSoft.MvvmLight.Command.RelayCommand<DragEventArgs> DragConfigFileLeaveCommand { get; private set; }
        public GalaSoft.MvvmLight.Command.RelayCommand<DragEventArgs> DragConfigFileDropCommand { get; private set; }

        #endregion

        public ConfigurationRequiredViewModel(ILoginManager loginManager, IGlobalWindowManager globalWindowManager)
        {
            _loginManager = loginManager;
            _globalWindowManager = globalWindowManager;

            ExitCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ExecuteExitCommand);
            LoadConfigureFileCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ExecuteLoadConfigureFileCommand);
            ShowConfigurationCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ExecuteShowConfigurationCommand);

            DragConfigFileEnterCommand = new GalaSoft.MvvmLight.Command.RelayCommand<DragEventArgs>(ExecuteDragConfigFileEnterCommand);
            DragConfigFileOverCommand = new GalaSoft.MvvmLight.Command.RelayCommand<DragEventArgs>(ExecuteDragConfigFileOverCommand);
            DragConfigFileLeaveCommand = new GalaSoft.MvvmLight.Command.RelayCommand<DragEventArgs>(ExecuteDragConfigFileLeaveCommand);
            DragConfigFileDropCommand = new GalaSoft.MvvmLight.Command.RelayCommand<DragEventArgs>(ExecuteDragConfigFileDropCommand);
        }

        public event EventHandler<EventArgs> InvalidSecurityIdEvent;

        #region Commands
        public ILoginManager LoginManager
        {
            get { return _loginManager; }
        }

        private void ExecuteExitCommand()
        {
            // The application shuts down only from the confirmation's Exit button; the Cancel
            // button has a null command, so it only closes the dialog.
            _globalWindowManager.ShowConfirmationDialog(
                new ConfirmationDialogViewModel(
                    PhoenixStrings.ExitVideoExpertTitle, PhoenixStrings.ConfigNotCompleteConfirmExitMessage,
                    new[] {
                        new DialogButtonModel(PhoenixStrings.ExitButton, new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                        {
                            _globalWindowManager.ShutdownApplication();
                        })),
                        new DialogButtonCancel(PhoenixStrings.CancelButton, null)
                    }
                )
            );
        }

        /// <summary>
        /// The local administrator logs in, then configures the workstation (its systems among it), as the user menu's
        /// workstation configuration does.
        /// </summary>
        private void ExecuteShowConfigurationCommand()
        {
            // Null means no loaded configuration is pushed, but the admin login is still required.
            ShowConfiguration(null);
        }

        /// <summary>A loaded file's message goes to the configuration's edit view model, which exists only once the window's view model is made.</summary>
        private void ShowConfiguration(LoadConfigurationModelMessage loadedConfiguration)
        {
            var vm = ViewModelLocator.LocateViewModel<AdminLoginWindowViewModel>();
            // Any result other than true, such as a cancelled or failed admin login, skips
            // configuration entirely.
            if (_globalWindowManager.ShowLocalAdminLoginDialog(vm) == true)
            {
                var configureWorkstationViewModel = ViewModelLocator.LocateViewModel<ConfigureWorkstationWindowViewModel>();
                // The message is sent after locating the window's view model and before showing
                // the window; on the plain configure path nothing is sent.
                if (loadedConfiguration != null)
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(loadedConfiguration);
                _globalWindowManager.ShowConfigureWorkstationWindow(configureWorkstationViewModel);
            }
        }

        private void ExecuteLoadConfigureFileCommand()
        {
            // Standard dialog filter format: description, a pipe, then the wildcard pattern.
            const string dialogFilter = "XML Files (*.xml)|*.xml";
            string filename =
                _globalWindowManager.ShowOpenFileDialog(PhoenixStrings.LoadConfigOpenFileDialogTitle, ".xml", dialogFilter);

            // Without a file name, nothing is loaded and no dialog appears.
            if (filename.HasValue())
            {
                LoadConfigFile(filename);
            }
        }

        /// <summary>
        /// Only SerializationException is caught; any other exception from opening or reading the
        /// file propagates to the caller, and on the drop path the caller's finally still resets
        /// the drop state.
        /// </summary>
        private void LoadConfigFile(string filename)
        {
            LoadConfigurationModelMessage message = null;
            using (var reader = new XmlTextReader(filename))
            {
                // With no resolver, external resources referenced from the document are not
                // fetched while reading.
                reader.XmlResolver = null;
                var deserializer = new DataContractSerializer(typeof(LoadConfigurationModel));
                try
                {
                    // Passing true makes ReadObject check that the root element matches the data
                    // contract name of LoadConfigurationModel; a file with a different root throws
                    // SerializationException and lands in the catch below.
                    var loadConfigurationModel = (LoadConfigurationModel)deserializer.ReadObject(reader, true);
                    message = new LoadConfigurationModelMessage(loadConfigurationModel);
                }
                catch (SerializationException ex)
                {
                    Log.DebugException(ex);
                    // Message stays null here, so the invalid-file dialog is the only outcome and
                    // configuration is not opened.
                    _globalWindowManager.ShowConfirmationDialog(
                        new ConfirmationDialogViewModel(
                            PhoenixStrings.InvalidConfigurationFileTitle, PhoenixStrings.InvalidConfigurationFileMessage,
                            new[] { new DialogButtonCancel(PhoenixStrings.OkButton, null) }
                        )
                    );
                }
            }
            // Loading is handed off by message to the workstation configuration, opened after the
            // admin log in (the file closed); this view model keeps no copy of the model.
            if (message != null)
                ShowConfiguration(message);
        }

        #region Drag and Drop Config XML file Commands

        /// <summary>
        /// The setter notifies even when the value is unchanged, and false clears the remembered
        /// file, so a stale path cannot be loaded by a later drop.
        /// </summary>
        public bool AcceptConfigFileDrop
        {
            get
            {
                return _acceptConfigFileDrop;
            }
            set
            {
                _acceptConfigFileDrop = value;
                if (!_acceptConfigFileDrop)
                {
                    _dropFile = null;
                }

                NotifyPropertyChanged("AcceptConfigFileDrop");
            }
        }

        /// <summary>
        /// Accepts exactly one dropped file whose extension, compared case-insensitively, is .xml,
        /// and remembers it as a side effect. For example, ["a.XML"] is accepted, while
        /// ["a.xml","b.xml"] and ["a.xmlx"] are rejected. On rejection _dropFile is left as it was,
        /// but the enter handler then sets AcceptConfigFileDrop to false, which clears it.
        /// </summary>
        private bool ValidConfigFileDrop(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                var filenames = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                if (filenames.Length == 1 && Path.GetExtension(filenames[0]).ToUpperInvariant() == ".XML")
                {
                    _dropFile = filenames[0];
                    return true;
                }
            }

            return false;
        }

        private void ExecuteDragConfigFileEnterCommand(DragEventArgs e)
        {
            if (ValidConfigFileDrop(e))
            {
                AcceptConfigFileDrop = true;
                // Copy is the effect shown while the file is dragged over an accepting target.
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                AcceptConfigFileDrop = false;
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only rejects; while a drop is accepted the event is left as it arrives.
        /// </summary>
        private void ExecuteDragConfigFileOverCommand(DragEventArgs e)
        {
            if (!AcceptConfigFileDrop)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        private void ExecuteDragConfigFileLeaveCommand(DragEventArgs e)
        {
            AcceptConfigFileDrop = false;
        }

        private void ExecuteDragConfigFileDropCommand(DragEventArgs e)
        {
            if (AcceptConfigFileDrop)
            {
                // The finally resets the drop state whether loading succeeds, fails with an
                // invalid-file dialog or throws.
                try
                {
                    if (_dropFile.HasValue())
                    {
                        LoadConfigFile(_dropFile);
                    }
                }
                finally
                {
                    AcceptConfigFileDrop = false;
                }
            }
        }
        #endregion
        #endregion
    }

}
