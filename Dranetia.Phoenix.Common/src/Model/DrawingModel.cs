using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A map drawing of a system.</summary>
    public class DrawingModel : SeObservableObject
    {
        private string _iD;
        private string _name;

        public virtual string ID
        {
            get => _iD;
            set => Set(ref _iD, value);
        }

        public virtual string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }
    }
}
