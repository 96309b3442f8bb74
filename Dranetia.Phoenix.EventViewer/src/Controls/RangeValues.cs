/*
 * A bindable pair of begin and end values, held as strings that default to "1" and "10". Each
 * setter raises a change notification only when the new string differs from the stored one. The
 * values are not parsed or checked against each other.
 */
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.EventViewer.Controls
{
    public class RangeValues : CommonViewModelBase
    {
        private string _beginStringValue = "1";
        private string _endStringValue = "10";
        #region properties
        public string BeginStringValue
        {
            get
            {
                return this._beginStringValue;
            }

            set
            {
                if (this._beginStringValue != value)
                {
                    this._beginStringValue = value;
                    NotifyPropertyChanged("BeginStringValue");
                }
            }
        }

        public string EndStringValue
        {
            get
            {
                return this._endStringValue;
            }

            set
            {
                if (this._endStringValue != value)
                {
                    this._endStringValue = value;
                    NotifyPropertyChanged("EndStringValue");
                }
            }
        }
        #endregion properties

        /// <summary>
        /// The constructor writes the fields directly, so no change notification fires and any
        /// string, null included, is accepted.
        /// </summary>
        public RangeValues(string beginStringValue, string endStringValue)
        {
            _beginStringValue = beginStringValue;
            _endStringValue = endStringValue;
        }
    }
}
