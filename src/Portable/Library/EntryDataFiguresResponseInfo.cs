/*
 * Serializable record for one response, written as data contract T_EDFRI, holding the Response and
 * three integer settings for its response, header and over texts.
 */
using System.Runtime.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	[DataContract(Name = "T_EDFRI")]
	public class EntryDataFiguresResponseInfo {
		[DataMember]
		public Response Response { get; set; }
		[DataMember]
		public int TextForResponse { get; set; }
		[DataMember]
		public int TextForHeader { get; set; }
		[DataMember]
		public int TextForOver { get; set; }

		//------------------------------------------------------------------------------

		public EntryDataFiguresResponseInfo() { }
	}
}
