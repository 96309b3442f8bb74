/*
 * Carries named parameters to view models in a string-keyed dictionary that is created on first
 * use. The strict lookup throws when a key is missing, while the defaulted lookup returns a
 * fallback. AddParam refuses duplicate keys, and AddOrSetParam overwrites them.
 */
using System;
using System.Collections.Generic;
using Dranetia.Phoenix.UI.Core;

namespace Dranetia.Phoenix.UI.ViewModel
{
    public class ViewModelContext
    {
        Dictionary<String, Object> _param;

        public Dictionary<String, Object> Param
        {
            // Created lazily, so even read-only members such as IsParamExists allocate an empty
            // dictionary on first call.
            get { return _param ?? (_param = new Dictionary<string, object>()); }
            set { _param = value; }
        }

        public ViewModelContext()
        {
        }

        public ViewModelContext(Dictionary<String, Object> param)
        {
            // The given dictionary is stored as is; a null one is replaced by a fresh dictionary
            // the first time Param is read.
            _param = param;
        }

        public object this[string key]
        {
            get
            {
                // Read-only indexer that uses the strict lookup, so a missing key throws rather
                // than returning null.
                return GetParam(key);
            }
        }


        public Object GetParam(String key)
        {
            // Checks the field rather than Param, so no dictionary is allocated; with no
            // dictionary at all the lookup throws.
            if (_param != null && _param.ContainsKey(key))
                return _param[key];
            else throw new Exception("GIVEN_KEY_DOS_NOT_FOUND");
        }

        public Object GetParam(String key, Object defaultValue)
        {
            if (Param.ContainsKey(key))
                return Param[key];
            else
                return defaultValue;
        }

        public void AddParam(String key, Object obj)
        {
            if (Param.ContainsKey(key))
                throw new Exception(string.Format("GIVEN_KEY_ALREADY_REGISTERED", key));
            Param.Add(key, obj);
        }

        public void AddOrSetParam(String key, Object obj)
        {
            if (Param.ContainsKey(key))
                Param[key] = obj;
            else
                Param.Add(key, obj);
        }

        public TObject GetParam<TObject>(String key)
        {
            // A missing key throws in GetParam before any conversion is tried.
            return Helper.GetConvertedValue<TObject>(GetParam(key));
        }

        public Boolean RemoveParam(String key)
        {
            // Returns false instead of throwing when the key is absent.
            if (Param.ContainsKey(key))
            {
                Param.Remove(key);
                return true;
            }
            else
                return false;
        }

        public Boolean IsParamExists(String key)
        {
            return Param.ContainsKey(key);
        }
    }
}
