/*
 * Editable copy of a data source that accepts the number as free text. Typing into NumberInput
 * parses the text into Number, while reloading from the source writes Number back into NumberInput
 * as text.
 */
using Dranetia.Phoenix.Common.Extensions;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    public class EditDataSourceModel : OccDataSourceModel
    {
        private string _numberInput;

        /// <summary>
        /// The base constructor loads every field from the same ISerDataSource, then CopyTo
        /// overwrites name and ID with the given model's values; the number comes from the source,
        /// not from the given model.
        /// </summary>
        public EditDataSourceModel(OccDataSourceModel dataSource)
            : base(dataSource.SerDataSource)
        {
            dataSource.CopyTo(this);
        }

        protected override void UpdateProperties()
        {
            base.UpdateProperties();
            NumberInput = Number.HasValue ? Number.ToString() : string.Empty;
        }

        [NumberInputValidator]
        public string NumberInput
        {
            get { return _numberInput; }
            set
            {
                if (_numberInput.IsDifferent(value))
                {
                    _numberInput = value;
                    NotifyPropertyChanged();
                    ParseNumberInput();
                }
            }
        }

        /// <summary>
        /// Example: "12" sets Number to 12, while "", "abc" or a value beyond the int range sets it
        /// to null; "-3" parses to -3 and is left for the validator to reject.
        /// </summary>
        private void ParseNumberInput()
        {
            int number;
            if (int.TryParse(_numberInput, out number))
            {
                Number = number;
            }
            else
            {
                Number = null;
            }
        }
    }
}
