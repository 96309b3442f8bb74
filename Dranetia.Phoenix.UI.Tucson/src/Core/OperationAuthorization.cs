using System.Linq;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
	/// <summary>
	/// Results from an operation authorization.
	/// </summary>
	public class OperationAuthorization
	{
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public static OperationAuthorization DefaultAuthorized { get; } = new OperationAuthorization(true);

        /// <summary>
        /// Constructor.
        /// </summary>
        public OperationAuthorization(bool isAuthorized)
            : this(isAuthorized, null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public OperationAuthorization(bool isAuthorized, string reasonMessage)
        {
            // ReasonMessage may be null, as the single-argument constructor passes it, even when
            // not authorized.
            IsAuthorized = isAuthorized;
            ReasonMessage = reasonMessage;
        }

        /// <summary>
        /// Returns if authorized.
        /// </summary>
        public bool IsAuthorized { get; }

        /// <summary>
        /// Returns the reason message if not authorized.  Could be null.
        /// </summary>
        public string ReasonMessage { get; }
    }
}
