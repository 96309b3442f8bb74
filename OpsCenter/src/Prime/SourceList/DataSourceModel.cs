using System;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    /// <summary>
    /// Defines a data source.
    /// </summary>
    [DataContract]
    public class DataSourceModel : Common.Model.DataSourceModel
    {
        /// <summary>
        /// Not a data member, so the wrapped source is not serialized; a loaded model keeps only
        /// Name, ID and Number.
        /// </summary>
        private ISerDataSource _serDataSource;
        private string _name;
        private string _id;
        private int? _number;
        private bool _isStreaming;

        public ISerDataSource SerDataSource { get { return _serDataSource; } set { Set(ref _serDataSource, value); } }

        /// <summary>
        /// Gets or sets the formatted name of the data source.
        /// </summary>
        /// <value>
        /// The formatted name.
        /// </value>
        [DataMember]
        [Required(AllowEmptyStrings = false)]
        public override string Name
        {
            get { return _name; }
            set
            {
                if (_name.IsDifferent(value))
                {
                    _name = value;
                    NotifyPropertyChanged(nameof(Name));
                }
            }
        }

        /// <summary>
        /// Gets or sets the Serenity ID for the data source.
        /// </summary>
        /// <value>
        /// The data source identifier.
        /// </value>
        [DataMember]
        public override string ID
        {
            get { return _id; }
            set
            {
                if (_id.IsDifferent(value))
                {
                    _id = value;
                    NotifyPropertyChanged(nameof(ID));
                }
            }
        }

        /// <summary>
        /// Gets or sets the unique data source number. This number must be consistent across a client. It is
        /// used to identify a connection from a client to a specific site.
        /// </summary>
        /// <value>
        /// The number.
        /// </value>
        [DataMember]
        [Range(0, int.MaxValue)]
        public override int? Number
        {
            get { return _number; }
            set
            {
                // The static object.Equals compares boxed values, so null equals null and a change
                // from null to 0 still raises a notification.
                if (!Equals(_number, value))
                {
                    _number = value;
                    NotifyPropertyChanged(nameof(Number));
                }
            }
        }

        /// <summary>
        /// Not a data member, so streaming state is never saved and starts false after loading.
        /// </summary>
        public override bool IsStreaming { get { return _isStreaming; } set { Set(ref _isStreaming, value); } }

        public DataSourceModel() { }

        public DataSourceModel(ISerDataSource serDataSource)
        {
            _serDataSource = serDataSource;
            // Runs through the property setters, so a change notification is raised for each value
            // that differs from the default.
            UpdateProperties();
        }

        protected virtual void UpdateProperties()
        {
            if (_serDataSource != null)
            {
                Name = _serDataSource.Name;
                ID = _serDataSource.ID;
                Number = _serDataSource.Number;
            }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DataSourceModel);
        }

        private bool Equals(DataSourceModel other)
        {
            if (other == null)
            {
                return false;
            }

            // All three fields must match, while GetHashCode uses only ID, so equal models with a
            // set ID always share a hash.
            return string.Equals(Name, other.Name) && string.Equals(ID, other.ID) && Equals(Number, other.Number);
        }

        public override int GetHashCode()
        {
            // When ID has no value, the base hash is used, which may differ for two models that
            // Equals treats as equal.
            if (ID.HasValue())
            {
                return ID.GetHashCode();
            }

            return base.GetHashCode();
        }

        public DataSourceModel Clone()
        {
            // The constructor already copies Name, ID and Number from the wrapped source; CopyTo
            // then overwrites Name and ID, and Number is set after it, with this model's values.
            var copy = new DataSourceModel(_serDataSource);
            CopyTo(copy);
            copy.Number = Number;
            return copy;
        }

        /// <summary>
        /// Number and IsStreaming are not copied, so the target keeps its own values for them.
        /// </summary>
        public void CopyTo(DataSourceModel copy)
        {
            copy.Name = Name;
            copy.ID = ID;
        }
        /// <summary>
        /// ID is not written back to the wrapped source; only Name and Number are.
        /// </summary>
        internal void CopyTo(ISerDataSource copy)
        {
            copy.Name = Name;
            copy.Number = Number;
        }

        public override string ToString()
        {
            return $"ID={ID}; Name={Name}; Number={Number}";
        }

        /// <summary>
        /// Returns debug string for diagnostics.
        /// </summary>
        public override string DiagnosticsString { get { return $"{Name.PadRight(40)} IsStreaming: {IsStreaming}"; } }

        public bool Ptz { get; set; }

        public Dranetia.Phoenix.Interfaces.Devices.StreamingDeviceType DeviceType { get; set; }

        public bool IsAuthenticated { get; set; }

        public System.Collections.Generic.List<LinkedPtzInfoModel> LinkedPtzInfoList { get; set; }

        public bool IsLinked { get; set; }
    }
}
