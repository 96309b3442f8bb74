/*
 * Lets dynamic member access read an object's public instance properties by name, using a
 * reflection map built once per wrapper; the static factory only infers the type argument.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace EsriImpl.Services.Binding
{
	public static class BindingWrapper
	{
		public static BindingWrapper<T> Create<T>(T thingToWrap)
		{
			return new BindingWrapper<T>(thingToWrap);
		}
	}

	public class BindingWrapper<T> : DynamicObject, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		private readonly Dictionary<string, PropertyInfo> _propertyInfoMap;
		private readonly T _feature;

		public BindingWrapper(T feature)
		{
			// Keyed by the runtime type's properties, not T's; duplicate names make ToDictionary
			// throw.
			_propertyInfoMap = feature.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.ToDictionary(p => p.Name, p => p);
			_feature = feature;
		}

		public override bool TryGetMember(GetMemberBinder binder, out object result)
		{
			if (!_propertyInfoMap.TryGetValue(binder.Name, out PropertyInfo propInfo))
			{
				result = null;
				return false;
			}

			// Read on each access, so the current value is returned.
			result = propInfo.GetValue(_feature);
			return true;
		}
	}
}
