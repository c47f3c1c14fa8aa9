using System.Collections.Generic;
using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// The responses of a question or variable, in display order.
	/// </summary>
	public class ResponseCollection : List<Response> {
		public ResponseCollection() { }

		[XmlIgnore]
		public int HighestResponseNumber {
			get {
				int iHigh = 0;
				foreach (Response r in this)
					if (r.ResponseNumber > iHigh)
						iHigh = r.ResponseNumber;
				return iHigh;
			}
		}

		/// <summary>
		/// Index of the response with this number, or -1.
		/// </summary>
		public int FindIndexOfNumber(int ResponseNumber) { return FindIndex(r => r.ResponseNumber == ResponseNumber); }

		public Response GetResponseNumber(int ResponseNumber) { return Find(r => r.ResponseNumber == ResponseNumber); }

		public ResponseCollection Clone() {
			ResponseCollection rc = new ResponseCollection();
			foreach (Response r in this)
				rc.Add(r.Clone());
			return rc;
		}

		/// <summary>
		/// Copies as variable responses, each true when the original code is in the data.
		/// </summary>
		public ResponseCollection CloneQToV() {
			ResponseCollection rc = new ResponseCollection();
			foreach (Response r in this)
				rc.Add(r.CloneAsVariableResponse());
			return rc;
		}
	}
}
