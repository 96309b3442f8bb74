using System;
using System.Threading.Tasks;
using Functional.Option;

namespace Dranetia.Phoenix.UI.Tucson.Core.Immersive
{
    internal static class ImmersiveTaskExtensions
    {
        /// <summary>The value of an answer that must have one; an empty answer throws the given exception.</summary>
        public static async Task<T> RequireOrFail<T, TException>(this Task<Option<T>> task) where TException : Exception, new()
        {
            var result = await task;
            if (!result.HasValue)
            {
                throw new TException();
            }
            return result.Value;
        }
    }
}
