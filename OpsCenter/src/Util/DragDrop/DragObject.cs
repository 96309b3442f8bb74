using System;
using System.Collections.Generic;
using System.Windows;

namespace Dranetia.Phoenix.UI.Util.DragDrop
{
    /// <summary>
    /// The object carried by a drag and drop: the data under the format of its type's name (WPF's DataObject, which is
    /// sealed, holds it).
    /// </summary>
    public class DragObject : IDataObject
    {
        private readonly DataObject _data;

        public DragObject(Type format, object data)
        {
            _data = new DataObject(format, data);
        }

        public object GetData(string format) => _data.GetData(format);

        public object GetData(Type format) => _data.GetData(format);

        public object GetData(string format, bool autoConvert) => _data.GetData(format, autoConvert);

        public bool GetDataPresent(string format) => _data.GetDataPresent(format);

        public bool GetDataPresent(Type format) => _data.GetDataPresent(format);

        public bool GetDataPresent(string format, bool autoConvert) => _data.GetDataPresent(format, autoConvert);

        public string[] GetFormats() => _data.GetFormats();

        public string[] GetFormats(bool autoConvert) => _data.GetFormats(autoConvert);

        public void SetData(object data) => _data.SetData(data);

        public void SetData(string format, object data) => _data.SetData(format, data);

        public void SetData(Type format, object data) => _data.SetData(format, data);

        public void SetData(string format, object data, bool autoConvert) => _data.SetData(format, data, autoConvert);
    }
}
