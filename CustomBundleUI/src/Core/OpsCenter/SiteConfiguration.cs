/*
 * Data contract for one saved server connection entry, plus the enums it and related settings use,
 * serialized with DataContractSerializer.
 */
namespace CustomBundleUI.Core.OpsCenter
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// The contract name and namespace fix the serialized element names, so renaming the class
	/// leaves existing data readable.
	/// </summary>
	[DataContract (Name = "SiteModel", Namespace = "http://schemas.datacontract.org/2004/07/Dranetia.Phoenix.UI.Login")]
	public class SiteConfiguration
	{
		[DataMember]
		public string ServerAlias { get; set; }

		[DataMember]
		public string ServerAddress { get; set; }

		[DataMember]
		public int ServerPort { get; set; }

		[DataMember]
		public bool ServerUseSSL { get; set; }

		[DataMember]
		public ServerConnectionBandwidth ServerConnectionBandwidth { get; set; }

		/// <summary>
		/// Nullable, so null means no protocol chosen, which differs from JpegPull (0).
		/// </summary>
		[DataMember]
		public ProtocolType? DesiredProtocol { get; set; }
		
		[DataMember]
		public string Notes { get; set; }

		[DataMember]
		public string UserName { get; set; }

		[DataMember]
		public string UserPassword { get; set; }

		/// <summary>
		/// Data without this member still deserializes, and the property stays false.
		/// </summary>
		[DataMember (IsRequired = false)]
		public bool ConnectAutomatically { get; set; }
	}

	/// <summary>
	/// Bit flags: TCP is 1, UDP 2 and multicast 4, so RtspAll is 7 and RtspTcpAndUdp is 3.
	/// </summary>
	[Flags]
	public enum ProtocolType
	{
		JpegPull		= 0,
		RtspTcp			= 1 << 0,
		RtspUdp			= 1 << 1,
		RtspMulticast	= 1 << 2,
		RtspTcpAndUdp	= RtspTcp | RtspUdp,
		RtspAll			= RtspUdp | RtspMulticast | RtspTcp,
	}

	public enum ServerConnectionBandwidth
	{
		NotSpecified,
		FiveTwelveKbps,
		OneMbps,
		FiveMbps,
		TenMbps,
		FiftyMbps,
		OneHundredMbps,
		OneGbps,
		TenGbps
	}

	public enum WorkstationModeOption
	{
		NormalMode,
		SharedDisplayMode
	}
}
