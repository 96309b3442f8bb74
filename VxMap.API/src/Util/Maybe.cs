/*
 * Models an optional value as a sequence of zero or one element, so presence is tested with Any()
 * and the value read by enumeration. The static Maybe class builds instances and maps null to
 * None.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VxMap.API.Util
{
	[Serializable]
	public struct Maybe<T> : IEnumerable<T>
	{
		public static Maybe<T> None { get; } = CreateEmpty();

		private readonly T[] _data;

		private Maybe(T[] data)
		{
			_data = data;
		}

		/// <summary>
		/// Wraps without a null check; public callers go through Maybe.Create, which checks.
		/// </summary>
		internal static Maybe<T> Create(T value)
		{
			return new Maybe<T>(new[] {value});
		}

		private static Maybe<T> CreateEmpty()
		{
			return new Maybe<T>(new T[0]);
		}

		public IEnumerator<T> GetEnumerator()
		{
			// default(Maybe<T>) leaves _data null; the null check makes it enumerate empty, like
			// None.
			return _data?.AsEnumerable().GetEnumerator() ?? Enumerable.Empty<T>().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public static class Maybe
	{
		public static Maybe<T> Create<T>(T value)
		{
			if (value == null)
			{
				return Maybe<T>.None;
			}
			return Maybe<T>.Create(value);
		}

		public static Maybe<T> Create<T>(T? value) where T:struct
		{
			if (value.HasValue)
			{
				return Maybe<T>.Create(value.Value);
			}
			return Maybe<T>.None;
		}

		public static Maybe<T> None<T>()
		{
			return Maybe<T>.None;
		}
	}
}
