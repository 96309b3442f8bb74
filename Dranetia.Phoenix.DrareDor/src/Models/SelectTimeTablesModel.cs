/*
 * Carries the settings for a time table selection: the header text and its emphasised part, the
 * time tables already selected, and whether the default time table is exclusive. It also holds
 * async callbacks for removing, modifying and deleting time tables, which this class never calls
 * itself. UpdateFromModel copies all of these from another instance, and Clone builds a fresh
 * instance through it.
 */
namespace Dranetia.Phoenix.DrareDor.Models
{
    using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
    using Dranetia.Phoenix.Common.ViewModel;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class SelectTimeTablesModel : SeObservableObject, ICloneable
    {
        private bool _isDefaultTimeTableExclusive = false;

        private string _selectTimeTablesHeaderText = string.Empty;
        public string SelectTimeTablesHeaderText
        {
            get => _selectTimeTablesHeaderText;
            set => Set(ref _selectTimeTablesHeaderText, value);
        }

        private string _selectTimeTablesHeaderTextEmphasis = string.Empty;
        public string SelectTimeTablesHeaderTextEmphasis
        {
            get => _selectTimeTablesHeaderTextEmphasis;
            set => Set(ref _selectTimeTablesHeaderTextEmphasis, value);
        }

        private readonly List<DrareDorTimeTableModel> _selectedTimeTables = new List<DrareDorTimeTableModel>();
        public List<DrareDorTimeTableModel> SelectedTimeTables => _selectedTimeTables;

        public bool IsDefaultTimeTableExclusive
        {
            get => _isDefaultTimeTableExclusive;
            set => Set(ref _isDefaultTimeTableExclusive, value);
        }

        public Func<List<DrareDorTimeTableModel>, Task<bool>> RemoveTimeTablesCallback { get; set; }

        public Func<DrareDorTimeTableModel, Task<bool>> ModifyTimeTableCallback { get; set; }

        public Func<DrareDorTimeTableModel, Task<bool>> DeleteTimeTableCallback { get; set; }

        public void UpdateFromModel(SelectTimeTablesModel model)
        {
            // A null model leaves every value unchanged.
            if (model == null)
            {
                return;
            }

            this.SelectTimeTablesHeaderText = model.SelectTimeTablesHeaderText;
            this.SelectTimeTablesHeaderTextEmphasis = model.SelectTimeTablesHeaderTextEmphasis;
            this.IsDefaultTimeTableExclusive = model.IsDefaultTimeTableExclusive;
            // List<T>.AddRange copies references, so a clone gets its own list but shares the
            // DrareDorTimeTableModel objects and the callback delegates with its source. A change
            // to a shared time table therefore shows in both.
            this.SelectedTimeTables.Clear();
            this.SelectedTimeTables.AddRange(model.SelectedTimeTables);
            this.RemoveTimeTablesCallback = model.RemoveTimeTablesCallback;
            this.ModifyTimeTableCallback = model.ModifyTimeTableCallback;
            this.DeleteTimeTableCallback = model.DeleteTimeTableCallback;
        }

        public object Clone()
        {
            SelectTimeTablesModel clone = new SelectTimeTablesModel();
            clone.UpdateFromModel(this);
            return clone;
        }
    }
}
