using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A response of a question: its data position (offset and code from the data code order),
	/// input key, routing, base filter and additional texts.
	/// </summary>
	public class QuestionResponse : Response {
		/// <summary>
		/// Offset of the response's column from the entry's data location.
		/// </summary>
		public int DataLocationPlusValue { get; set; }
		/// <summary>
		/// The code character as written in the project's data code order.
		/// </summary>
		public char DataCodeAsCharUser { get; set; } = '1';
		public string InputKey { get; set; }
		public RoutingAfterBlock RoutingAfter { get; set; }
		public BaseFilter BaseFilter { get; set; }
		public AdditionalTextCollection AdditionalTextList { get; set; }

		[XmlIgnore]
		public override EntryTypes EntryType { get { return EntryTypes.Question; } }
		[XmlIgnore]
		public char DataCodeAsCharReal { get { return DataCodeAsCharUser; } }

		public QuestionResponse() { }

		public int DataLocationGet(int EntryLocation) { return EntryLocation + DataLocationPlusValue; }

		public void DataLocationSet(int EntryLocation, int Location) { DataLocationPlusValue = Location - EntryLocation; }

		/// <summary>
		/// Location and code as written in the definition, e.g. "12" + "3".
		/// </summary>
		public string DataLocationDisplay(int EntryLocation) {
			return DataLocationGet(EntryLocation).ToString() + DataCodeAsCharUser;
		}

		/// <summary>
		/// Position (from 1) of the code in the data code order, 0 when not in it.
		/// </summary>
		public int DataCodeAsIntBase1(string DataCodeOrder) {
			if (string.IsNullOrEmpty(DataCodeOrder))
				return 0;
			return DataCodeOrder.IndexOf(DataCodeAsCharUser) + 1;
		}

		public void SetDataCodeAsIntBase1(string DataCodeOrder, int CodeBase1) {
			if (!string.IsNullOrEmpty(DataCodeOrder) && CodeBase1 > 0 && CodeBase1 <= DataCodeOrder.Length)
				DataCodeAsCharUser = DataCodeOrder[CodeBase1 - 1];
		}

		/// <summary>
		/// A variable response that is true when the named question has this response.
		/// </summary>
		public VariableResponse TurnIntoVariableResponse(string EntryName) {
			VariableResponse vr = CloneAsVariableResponse();
			vr.DefinitionTestSyntax = "$'" + EntryName + "'/" + ResponseNumber.ToString();
			vr.dtc = new DefTestCollection(vr.DefinitionTestSyntax);
			return vr;
		}

		public override Response Clone() {
			QuestionResponse qr = (QuestionResponse)MemberwiseClone();
			if (AdditionalTextList != null)
				qr.AdditionalTextList = AdditionalTextList.Clone();
			return qr;
		}
	}
}
