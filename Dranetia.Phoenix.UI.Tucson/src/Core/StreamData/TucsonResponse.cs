/*
 * Immutable snapshot of a schema response: the constructor copies the result, coordinates, divider
 * values, cell layout and id, and lifts the result's success flag and message up to top-level
 * properties.
 */
namespace Dranetia.Phoenix.UI.Tucson.Core.StreamData
{
	public struct TucsonResponse
	{
		/// <summary>
		/// Never assigned, so it stays the default struct value: every reference property null and
		/// Success false.
		/// </summary>
		public static readonly TucsonResponse NO_RESPONSE;


		public TucsonResponse(Schema.Response response)
		{
			this.Result = response.Result;
			this.Coords = response.Coords;
			this.DividerValues = response.DividerValues;
			this.CellLayout = response.CellLayout;
			this.Success = response.Result.Success;
			this.Id = response.Id;
			this.Message = response.Result.Message;
		}

		public Schema.ActionResult Result { get; }
		public Schema.Coordinates Coords { get; }
		public Schema.DividerValues DividerValues { get; }
		public Schema.CellLayout CellLayout { get; }
		public bool Success { get; }
		public string Id { get; }
		public string Message { get; }

	}
}
