/*
 * Holds the observable fields of a saved view definition for binding, and leaves collaboration,
 * tooltip and group header text to subclasses. Most setters raise a change notification only when
 * the value really changes, while Id and OwnerFriendlyName notify on every assignment. Setting
 * Owner also derives IsGlobalView, and ViewOwnerName is formatted from OwnerFriendlyName on each
 * read.
 */
using System;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Prime.Salvo
{
    /// <summary>
    /// The model that encapsulates a saved view definition.
    /// </summary>
    public abstract class SavedViewDefinitionModel : SeObservableObject
    {
        private string _name;

        private string _description;

        private string _owner;

        private string _ownerFriendlyName;

        private Guid _id;

        private string _contentSummary;

        private bool _isUserIconVisible;

        private bool _isGlobalView;

        private bool _isSequence;

        /// <summary>
        /// Subclasses decide this value; the base class never reads it.
        /// </summary>
        public abstract bool IsCollaborativeView { get; }

        /// <summary>
        /// Gets the tooltip text for the view definition.
        /// </summary>
        public abstract string Tooltip { get; }

        /// <summary>
        /// Gets the name of the view type group to which its items belongs.
        /// Note: Used for grouping in views tab.
        /// </summary>
        public abstract string ViewTypeGroupHeaderName { get; }

        /// <summary>
        /// Protected, so instances come only from subclasses, which must supply the three abstract
        /// members.
        /// </summary>
        protected SavedViewDefinitionModel()
        {
        }

        public Guid Id
        {
            get { return _id; }
            set
            {
                _id = value;
#pragma warning disable S3236 // Caller information arguments should not be provided explicitly
                RaisePropertyChanged(() => Id);
#pragma warning restore S3236 // Caller information arguments should not be provided explicitly
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                // The static string.Equals is an ordinal, null-safe comparison. Going from null to
                // an empty string counts as a change and notifies, while assigning the same text
                // again does not.
                if (!string.Equals(_name, value))
                {
                    _name = value;
#pragma warning disable S3236 // Caller information arguments should not be provided explicitly
                    RaisePropertyChanged(() => Name);
#pragma warning restore S3236 // Caller information arguments should not be provided explicitly
                }
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (!string.Equals(_description, value))
                {
                    _description = value;
#pragma warning disable S3236 // Caller information arguments should not be provided explicitly
                    RaisePropertyChanged(() => Description);
#pragma warning restore S3236 // Caller information arguments should not be provided explicitly
                }
            }
        }

        public string ContentSummary
        {
            get { return _contentSummary; }
            set
            {
                if (!string.Equals(_contentSummary, value))
                {
                    _contentSummary = value;
#pragma warning disable S3236 // Caller information arguments should not be provided explicitly
                    RaisePropertyChanged(() => ContentSummary);
#pragma warning restore S3236 // Caller information arguments should not be provided explicitly
                }
            }
        }

        public string Owner
        {
            get { return _owner; }
            set
            {
                // Only a null owner marks the view global: Owner = null gives IsGlobalView true,
                // while Owner = "" gives false. This runs before the equality check, so
                // IsGlobalView is updated even when Owner itself is unchanged, and its
                // notification fires before Owner's.
                if (value == null)
                    IsGlobalView = true;
                else
                    IsGlobalView = false;

                if (!string.Equals(_owner, value))
                {
                    _owner = value;
#pragma warning disable S3236 // Caller information arguments should not be provided explicitly
                    RaisePropertyChanged(() => Owner);
#pragma warning restore S3236 // Caller information arguments should not be provided explicitly
                }
            }
        }

        public string OwnerFriendlyName
        {
            get { return _ownerFriendlyName; }
            // Uses the string-name notification rather than the lambda form of the other setters.
            set { _ownerFriendlyName = value;
                NotifyPropertyChanged("OwnerFriendlyName");
            }
        }

        /// <summary>
        /// IsUserIconVisible is independent of Owner and IsGlobalView; nothing in this class
        /// derives it.
        /// </summary>
        public bool IsUserIconVisible
        {
            get { return _isUserIconVisible; }
            set
            {
                if (_isUserIconVisible != value)
                {
                    _isUserIconVisible = value;
#pragma warning disable S3236 // Caller information arguments should not be provided explicitly
                    RaisePropertyChanged(() => IsUserIconVisible);
#pragma warning restore S3236 // Caller information arguments should not be provided explicitly
                }
            }
        }

        /// <summary>
        /// IsGlobalView can also be set directly, so it can disagree with Owner until Owner is next
        /// assigned.
        /// </summary>
        public bool IsGlobalView
        {
            get { return _isGlobalView; }
            set
            {
                if (_isGlobalView != value)
                {
                    _isGlobalView = value;
#pragma warning disable S3236 // Caller information arguments should not be provided explicitly
                    RaisePropertyChanged(() => IsGlobalView);
#pragma warning restore S3236 // Caller information arguments should not be provided explicitly
                }
            }
        }

        public string ViewOwnerName
        {
            get
            {
                // Inserts OwnerFriendlyName into the PhoenixStrings.OwnerName format string; a
                // null friendly name is formatted as empty text.
                return string.Format(PhoenixStrings.OwnerName, this.OwnerFriendlyName);
            }
        }

        /// <summary>
        /// Gets or sets if the view is a sequence
        /// </summary>
        public bool IsSequence
        {
            get { return _isSequence; }
            set
            {
                if (_isSequence != value)
                {
                    _isSequence = value;
#pragma warning disable S3236 // Caller information arguments should not be provided explicitly
                    RaisePropertyChanged(() => IsSequence);
#pragma warning restore S3236 // Caller information arguments should not be provided explicitly
                }
            }
        }

        public override string ToString()
        {
            // Returns Name as is, so a definition with no name gives null.
            return Name;
        }
    }
}
