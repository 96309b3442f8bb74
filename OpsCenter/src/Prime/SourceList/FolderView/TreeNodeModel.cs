using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Prime.SourceList.FolderView
{
    /// <summary>
    /// A node of the source tree (system, tag or data source).
    /// </summary>
    public class TreeNodeModel : SeObservableObject, IExpandableItem
    {
        private bool _isExpanded;
        private string _name;

        protected TreeNodeModel(string id, string name, TreeNodeModel parent)
        {
            ID = id;
            _name = name;
            Parent = parent;
        }

        public string ID { get; }

        public string Name
        {
            get { return _name; }
            set { _name = value; NotifyPropertyChanged(); }
        }

        public TreeNodeModel Parent { get; set; }

        public string ParentID => Parent?.ID;

        public ObservableCollection<TreeNodeModel> Children { get; } = new ObservableCollection<TreeNodeModel>();

        /// <summary>Folders and systems take children; a data source doesn't.</summary>
        public virtual bool CanAcceptChildren => true;

        public virtual bool IsExpandable => CanAcceptChildren;

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    NotifyPropertyChanged();
                    ExpandedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>Raised when the node is expanded or collapsed.</summary>
        public event EventHandler ExpandedChanged;

        public void AddChild(TreeNodeModel child)
        {
            child.Parent = this;
            Children.Add(child);
        }

        public IEnumerator GetEnumerator() => Children.GetEnumerator();
    }
}
