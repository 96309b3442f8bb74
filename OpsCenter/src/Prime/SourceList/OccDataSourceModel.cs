/*
 * Data source model backed by an ISerDataSource: the constructor reads the source's fields into
 * the base DataSourceModel properties, and equality, hashing, cloning and copying work on name, ID
 * and number. ID is an alias for DataSourceID, and the DataSourceID override raises a change
 * notification under the ID name.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Linq;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    [DataContract]
    public class OccDataSourceModel : DataSourceModel
    {
        private ISerDataSource _serDataSource;

        /// <summary>
        /// Leaves the source null and every property at its default, since UpdateProperties is not
        /// called.
        /// </summary>
        public OccDataSourceModel()
        {
        }
        public OccDataSourceModel(ISerDataSource serDataSource)
        {
            _serDataSource = serDataSource;
            UpdateProperties();
        }
        /// <summary>
        /// Virtual so EditDataSourceModel can also refresh its text field; because the constructor
        /// calls it, an override runs before the derived constructor body.
        /// </summary>
        protected virtual void UpdateProperties()
        {
            if (_serDataSource != null)
            {
                Name = _serDataSource.Name;
                ID = _serDataSource.ID;
                Number = _serDataSource.Number;
                IsOnline = _serDataSource.IsOnline;
                Ptz = _serDataSource.IsPTZ;
                DeviceType = _serDataSource.DeviceInfo.DeviceType;
                IsAuthenticated = _serDataSource.IsAuthenticated;
                IPAddress = _serDataSource.IP;
                LinkedPtzInfoList = _serDataSource.LinkedPtzInfo?.Select(lpi => new LinkedPtzInfoModel(lpi.IP, lpi.Name)).ToList();
                // True whenever the source returned a linked list, even an empty one; a null
                // LinkedPtzInfo gives a null list and false.
                IsLinked = LinkedPtzInfoList != null;

            }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as OccDataSourceModel);
        }

        /// <summary>
        /// Equal only when name, ID and number all match; for example, the same ID and name with
        /// numbers 3 and null compare unequal, and other properties such as IsOnline are ignored.
        /// </summary>
        private bool Equals(OccDataSourceModel other)
        {
            if (other == null)
            {
                return false;
            }

            return (string.Equals(Name, other.Name) &&
                    string.Equals(ID, other.ID) &&
                    Equals(Number, other.Number));
        }

        public override int GetHashCode()
        {
            // Uses the ID's hash when ID.HasValue() reports a value, otherwise the object hash.
            return !ID.HasValue() ? base.GetHashCode() : ID.GetHashCode();
        }

        public OccDataSourceModel Clone()
        {
            // The constructor reloads all fields from the data source; CopyTo then puts back the
            // current name and ID, and the number after it, which may hold edits not yet saved.
            OccDataSourceModel clone = new OccDataSourceModel(_serDataSource);
            CopyTo(clone);
            clone.Number = Number;
            return clone;
        }

        /// <summary>
        /// Copies only name and ID; the number is copied separately where it is needed, as in
        /// Clone.
        /// </summary>
        public void CopyTo(OccDataSourceModel copy)
        {
            copy.Name = Name;
            copy.ID = ID;
        }

        public ISerDataSource SerDataSource
        {
            get { return _serDataSource; }
            set
            {
                Set(ref _serDataSource, value);
            }
        }

        [DataMember]
        [Required(AllowEmptyStrings = false)]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        [DataMember]
        public string ID
        {
            get { return DataSourceID; }
            set { DataSourceID = value; }
        }

        public override string DataSourceID
        {
            get { return base.DataSourceID; }
            set
            {
                // Unchanged values skip both the base setter and the ID notification, so bindings
                // to ID update only on a real change.
                if (base.DataSourceID.IsDifferent(value))
                {
                    base.DataSourceID = value;
                    NotifyPropertyChanged(nameof(ID));
                }
            }
        }

        [DataMember]
        [Range(0, int.MaxValue)]
        public override int? Number
        {
            get { return base.Number; }
            set { base.Number = value; }
        }

        /// <summary>
        /// Writes the two editable fields, name and number, onto a live source.
        /// </summary>
        internal void CopyTo(ISerDataSource copy)
        {
            copy.Name = Name;
            copy.Number = Number;
        }

        public override string ToString()
        {
            return string.Format("ID={0}; Name={1}; Number={2}", ID, Name, Number);
        }
    }
}
