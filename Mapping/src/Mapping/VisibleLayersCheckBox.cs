using System.ComponentModel;

namespace Mapping
{
    /// <summary>
    /// A DWG layer in the visible-layers list of edit mode: its name and whether it is shown.
    /// </summary>
    public class VisibleLayersCheckBox : INotifyPropertyChanged
    {
        private string layerName;
        private bool layerOn;

        public event PropertyChangedEventHandler PropertyChanged;

        public string LayerName
        {
            get { return layerName; }
            set { layerName = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LayerName))); }
        }

        public bool LayerOn
        {
            get { return layerOn; }
            set { layerOn = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LayerOn))); }
        }
    }
}
