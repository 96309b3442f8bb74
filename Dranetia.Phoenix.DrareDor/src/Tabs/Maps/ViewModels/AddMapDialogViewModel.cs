/*
 * Base for the add-map dialogs. It owns the name, the error text and the busy flag, and it wires
 * SaveCommand and CancelCommand to the dialog window passed as the command parameter. Save wraps
 * the subclass's SaveCore, closing the window on success and setting Error otherwise. Subclasses
 * call SetSavedMapModel to publish the created drawing as SavedMap.
 */
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Maps.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels
{
    public abstract class AddMapDialogViewModel : NotifyPropertyChangedBase
    {
        private readonly IFileIO _fileIo;
        private string _name;
        private string _error;
        private bool _isSaveInProgress;

        /// <summary>
        /// Performs the actual creation; a true result makes Save close the window, while false or
        /// an exception makes it show an error.
        /// </summary>
        protected abstract Task<bool> SaveCore();

        protected AddMapDialogViewModel(ISerenityClientService serenityClient, IFileIO fileIo)
        {
            _fileIo = fileIo;
            SerenityClient = serenityClient;

            SaveCommand = new AsyncDelegateCommand<ICloseable>(Save, CanSave);
            CancelCommand = new AsyncDelegateCommand<ICloseable>(Cancel);
        }

        public AsyncDelegateCommand<ICloseable> SaveCommand { get; }
        public AsyncDelegateCommand<ICloseable> CancelCommand { get; }

        public MapTypeSelectionOption MapType { get; set; }

        public bool IsSaveInProgress
        {
            get => _isSaveInProgress;
            set => Set(ref _isSaveInProgress, value);
        }

        public string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public string Error
        {
            get => _error;
            set => Set(ref _error, value);
        }

        public MapDrawingModel SavedMap { get; protected set; }

        protected ISerenityClientService SerenityClient { get; }

        protected virtual Task Cancel(ICloseable window)
        {
            window.Close();
            return Task.CompletedTask;
        }

        protected virtual async Task Save(ICloseable window)
        {
            var success = false;
            try
            {
                // Clearing Error hides any message from an earlier attempt, and the busy flag
                // makes CanSave false until the finally block resets it.
                Error = null;
                IsSaveInProgress = true;
                success = await SaveCore();
            }
            catch (Exception ex)
            {
                Log.Error($"Error saving new map.", ex);
            }
            finally
            {
                IsSaveInProgress = false;
                // An exception also counts as failure, because success is still false when the
                // catch runs.
                if (!success)
                {
                    Error = "Save Failed";
                    Log.Warn("Adding new drawing failed.");
                }
                else
                {
                    window.Close();
                }
            }
        }

        protected virtual bool CanSave(ICloseable window)
        {
            // Whitespace-only names are rejected, which also guarantees SaveCore a non-null Name
            // to trim.
            return !string.IsNullOrWhiteSpace(Name) && !IsSaveInProgress;
        }

        protected void SetSavedMapModel(ISerDrawing newDrawing)
        {
            // The conversion uses the same file IO that the dialog was constructed with.
            MapDrawingModel drawing = newDrawing.ToMapDrawingModel(_fileIo);
            SavedMap = drawing;
        }
    }
}
