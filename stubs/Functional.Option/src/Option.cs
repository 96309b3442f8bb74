// Stand-in for the Functional.Option library's Option<T> (not served): a value that may be absent,
// with the members the product calls. default(Option<T>) and new Option<T>() hold no value.
using System;

namespace Functional.Option
{
    public struct Option<T>
    {
        private readonly T _value;

        private Option(T value)
        {
            _value = value;
            HasValue = true;
        }

        public static Option<T> None => default(Option<T>);

        public bool HasValue { get; }

        /// <summary>The value; reading it from an empty option throws.</summary>
        public T Value
        {
            get
            {
                if (!HasValue)
                    throw new InvalidOperationException("The option has no value.");
                return _value;
            }
        }

        /// <summary>The value, or default(T) when there is none.</summary>
        public T ValueOrDefault => HasValue ? _value : default(T);

        public T ValueOr(T defaultValue) => HasValue ? _value : defaultValue;

        public TResult Match<TResult>(Func<TResult> none, Func<T, TResult> some) => HasValue ? some(_value) : none();

        public void Match(Action none, Action<T> some)
        {
            if (HasValue)
                some(_value);
            else
                none();
        }

        public static implicit operator Option<T>(T value) => value == null ? None : new Option<T>(value);

        public override string ToString() => HasValue ? $"Some({_value})" : "None";
    }

    public static class Option
    {
        /// <summary>An option holding the value; a null reference gives an empty option.</summary>
        public static Option<T> Create<T>(T value) => value;

        public static Option<T> None<T>() => Option<T>.None;

        public static Option<T> Some<T>(this T value) => value;
    }
}
