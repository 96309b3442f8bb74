/*
 * Builds the view model for the document dialog. It reads a primary and a fallback path from the
 * context parameters and tries to open the primary as an XPS file. If that yields no document, it
 * tries the fallback, and it exposes the fixed document sequence through Document for binding. It
 * also creates a key-binding command over the global gestures whose execution rebroadcasts the
 * pressed gesture as a GlobalKeybindingCommandMessage on the default messenger.
 */
using System;
using System.Windows.Input;

using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using System.IO;
using System.Windows;

using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.UI.Core.Commands;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Playback;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;

using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Prime.Help
{
    public class DocumentViewerWindowViewModel : SeViewModelBase
    {
        public const string FILE_PATH_KEY = "filePath";
        public const string DEFAULT_FILE_PATH_KEY = "defaultFilePath";

        public DocumentViewerWindowViewModel(ViewModelContext viewModelContext)
            : base(viewModelContext)
        {
            string filePath = Context.GetParam<string>(FILE_PATH_KEY);
            string defaultFilePath = Context.GetParam<string>(DEFAULT_FILE_PATH_KEY);

            // Loading happens in the constructor, so Document is already set, or still null,
            // before any view binds to it.
            LoadXpsDocument(filePath, defaultFilePath);

            GlobalKeybindingCommand = new KeyBindingCommand<InputGesture>(ExecuteGlobalKeybindingCommand);
            GlobalKeybindingCommand.InputGestures.AddRange(GlobalKeyGestures.All);
        }


        private IDocumentPaginatorSource _document;
        public IDocumentPaginatorSource Document
        {
            get { return _document; }
            set { Set(ref _document, value); }
        }


        private void LoadXpsDocument(string filePath, string defaultFilePath)
        {
            // Nothing is loaded when the primary path is null or empty, and the fallback is only
            // tried inside this branch, so an empty primary leaves Document null even when a valid
            // fallback is given.
            if (!String.IsNullOrEmpty(filePath))
            {
                try
                {
                    // Only FileFormatException and IOException, such as a missing file, are caught;
                    // any other failure while opening leaves the constructor.
                    XpsDocument xpsDoc = new XpsDocument(filePath, FileAccess.Read);
                    this.Document = xpsDoc.GetFixedDocumentSequence();
                }
                catch (FileFormatException x)
                {
                    Phoenix.Common.Logging.Log.DebugException(string.Format("Default file path: {0}", defaultFilePath), x);
                }
                catch (IOException x)
                {
                    Phoenix.Common.Logging.Log.DebugException(string.Format("File path: {0}", filePath), x);
                }

                // Document is still null here when opening the primary threw one of the caught
                // exceptions or produced no sequence, and only then is the fallback tried.
                if ((Document == null) && (!String.IsNullOrEmpty(defaultFilePath)))
                {
                    try
                    {
                        // Only a FileFormatException is caught for the fallback; an IOException
                        // while opening it leaves the constructor.
                        XpsDocument xpsDoc = new XpsDocument(defaultFilePath, FileAccess.Read);
                        this.Document = xpsDoc.GetFixedDocumentSequence();
                    }
                    catch (FileFormatException x)
                    {
                        Phoenix.Common.Logging.Log.DebugException(string.Format("Default file path: {0}", defaultFilePath), x);
                    }
                }
            }
        }


        public KeyBindingCommand<InputGesture> GlobalKeybindingCommand { get; private set; }


        private void ExecuteGlobalKeybindingCommand(InputGesture key)
        {
            Messenger.Default.Send(new GlobalKeybindingCommandMessage(key));
        }
    }
}
