/*
 * Holds observable models for report settings: recurrence info, a tree of report fields, a filter
 * by site and data type, and the filter's sources. Each model overrides Equals and GetHashCode so
 * that instances built separately compare by value rather than by reference. The hashes use fewer
 * members than Equals, such as the first weekly entry or the child and source counts.
 * ReportFieldModel and ReportFilterModel can each be built from a Draredor report object, and they
 * keep their defaults when it is null.
 */
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class RecurInfoModel : SeObservableObject
    {
        public RecurInfoModel() { }

        /// <summary>
        /// Hands the caller's list to Recursive as it is; no copy is made here.
        /// </summary>
        public RecurInfoModel(RecurrenceType recurType, IList<WeeklyRecurType> recur)
        {
            RecurType = recurType;
            Recursive = recur;
        }
        public RecurrenceType RecurType { get; set; }


        /// <summary>
        /// Starts as an empty list, so a model made with the parameterless constructor has a
        /// non-null Recursive.
        /// </summary>
        private IList<WeeklyRecurType> _recursive = new List<WeeklyRecurType>();

        public IList<WeeklyRecurType> Recursive
        {
            get { return _recursive; }
            set { Set(ref _recursive, value); }
        }

        /// <summary>
        /// A null list equals only another null list, because ReferenceEquals(null, null) is true.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;

            // Equality compares the recurrence type and every weekly entry in order.
            if (obj is RecurInfoModel recur)
                return RecurType.Equals(recur.RecurType) &&
                    (ReferenceEquals(Recursive, recur.Recursive) || (Recursive != null && recur.Recursive != null && Recursive.SequenceEqual(recur.Recursive)));
            return false;
        }

        public override int GetHashCode()
        {
            int hash = 13;
            // Each step multiplies by 7 and adds one member's hash; for example, 13 becomes 91
            // plus the RecurType hash.
            hash = (hash * 7) + RecurType.GetHashCode();
            // Only the first weekly entry is hashed, so two models that differ only in later
            // entries share a hash. Because ?? binds looser than +, the fallback applies to the
            // whole sum.
            hash = (hash * 7) + Recursive?.FirstOrDefault().GetHashCode() ?? hash;
            return hash;
        }
    }

    public class ReportFieldModel : SeObservableObject
    {
        private string _name;
        private Dranetia.Serenity.Primitives.SerReportFieldType _fieldType;
        private bool _isSelected;
        private ReportFieldModel _parent;
        private IList<ReportFieldModel> _childFields = new List<ReportFieldModel>();

        public ReportFieldModel() { }

        /// <summary>
        /// Builds the field tree recursively. Each child is built with this instance as its Parent,
        /// so every node below the root links back up, while the root gets the parent argument,
        /// which is null by default. A null reportField leaves every property at its default, with
        /// an empty ChildFields list.
        /// </summary>
        public ReportFieldModel(Draredor.ReportField reportField, ReportFieldModel parent = null)
        {
            if (reportField == null) return;
            Name = reportField.Name;
            FieldType = reportField.Type.ToSerReportFieldType();
            IsSelected = reportField.Selected;
            Parent = parent;
            foreach(Draredor.ReportField childField in reportField.ChildFields)
            {
                ChildFields.Add(new ReportFieldModel(childField, this));
            }
        }

        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        public IList<ReportFieldModel> ChildFields
        {
            get { return _childFields; }
            set { Set(ref _childFields, value); }
        }

        public Dranetia.Serenity.Primitives.SerReportFieldType FieldType
        {
            get { return _fieldType; }
            set { Set(ref _fieldType, value); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(ref _isSelected, value); }
        }

        public ReportFieldModel Parent
        {
            get { return _parent; }
            set { Set(ref _parent, value); }
        }

        /// <summary>
        /// Matches when Name, FieldType, the child lists and IsSelected all agree. The child lists
        /// are compared element by element in order, which recurses through this Equals, and Parent
        /// is not compared. A null ChildFields on this instance gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;

            if (obj is ReportFieldModel reportField)
            {
                if (string.Equals(Name, reportField.Name))
                {
                    if (FieldType.Equals(reportField.FieldType))
                    {
                        if(ChildFields?.SequenceEqual(reportField.ChildFields) == true)
                            return IsSelected.Equals(reportField.IsSelected);
                    }
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            int hash = 13;
            // When Name is null the sum is null and ?? keeps the hash unchanged, so 13 stays 13;
            // otherwise the hash becomes 91 plus the name's hash.
            hash = (hash * 7) + Name?.GetHashCode() ?? hash;
            hash = (hash * 7) + FieldType.GetHashCode();
            hash = (hash * 7) + IsSelected.GetHashCode();
            // The child count is hashed; Parent is left out because Equals ignores it.
            hash = (hash * 7) + (ChildFields?.Count ?? 0);

            return hash;
        }

        /// <summary>
        /// Shows the parent only by name and the children only by count, so printing a node does
        /// not walk the tree.
        /// </summary>
        public override string ToString()
        {
            return $"Name={Name}; FieldType={FieldType}; ChildFieldsCount={ChildFields?.Count ?? 0}; IsSelected={IsSelected}; ParentName={Parent?.Name}";
        }
    }

    public class ReportFilterModel : SeObservableObject
    {
        private DataTypeFilter _dataTypeFilter;
        private string _siteId;
        private List<ReportSchemaFilterSourceModel> _dataFilterSources = new List<ReportSchemaFilterSourceModel>();

        /// <summary>
        /// Null or empty ids in DataFilterId are skipped, and each remaining id becomes a source
        /// with only Id set; for example, ids a, empty and b give two sources. A null reportFilter
        /// leaves the empty source list in place.
        /// </summary>
        public ReportFilterModel(Draredor.ReportFilter reportFilter)
        {
            if (reportFilter == null) return;
            SiteId = reportFilter.SiteId;
          
            DataTypeFilter = reportFilter.Type.ToDataTypeFilter();
            foreach (string filterId in reportFilter.DataFilterId.Where(filterId => !string.IsNullOrEmpty(filterId)))
            {
                DataFilterSources.Add(new ReportSchemaFilterSourceModel() { Id = filterId });
            }
        }

        public ReportFilterModel()
        {            
        }

        public DataTypeFilter DataTypeFilter
        {
            get { return _dataTypeFilter; }
            set { Set(ref _dataTypeFilter, value); }
        }

        public List<ReportSchemaFilterSourceModel> DataFilterSources
        {
            get { return _dataFilterSources; }
            set { Set(ref _dataFilterSources, value); }
        }

        public string SiteId
        {
            get { return _siteId; }
            set { _siteId = value; }
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;

            if (obj is ReportFilterModel reportFilter)
            {
                if (SiteId == reportFilter.SiteId)
                {
                    if (DataTypeFilter.Equals(reportFilter.DataTypeFilter))
                    {
                        // Both lists are sorted by Id before the sequence compare, so the same
                        // sources in a different order still match. Each pair is then checked with
                        // ReportSchemaFilterSourceModel.Equals, and a null list on this instance
                        // gives false.
                        return DataFilterSources?.OrderBy(source => source.Id).SequenceEqual(reportFilter?.DataFilterSources?.OrderBy(source => source.Id)) == true;
                    }
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            int hash = 13;
            hash = (hash * 7) + SiteId?.GetHashCode() ?? hash;
            hash = (hash * 7) + DataTypeFilter.GetHashCode();
            // Only the number of sources is hashed, so order does not affect the hash.
            hash = (hash * 7) + (DataFilterSources?.Count ?? 0);

            return hash;
        }
    }

    public class ReportSchemaFilterSourceModel
    {
        private string _id;
        private string _name;

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Ids must match exactly, while a null Name counts as equal to an empty Name.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;

            if (obj is ReportSchemaFilterSourceModel source)
            {
                if(Id == source.Id)
                    return string.Equals(Name ?? string.Empty, source?.Name ?? string.Empty);
            }

            return false;
        }

        public override int GetHashCode()
        {
            int hash = 13;
            // A null Id or Name leaves the hash as it was, because ?? applies to the whole sum.
            hash = (hash * 7) + Id?.GetHashCode() ?? hash;
            hash = (hash * 7) + Name?.GetHashCode() ?? hash;

            return hash;
        }
    }
}
