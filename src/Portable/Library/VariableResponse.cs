using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A response of a variable: true for a record when its test definition holds.
	/// </summary>
	public class VariableResponse : Response {
		/// <summary>
		/// The test as written ("Y" line); dtc is built from it by CheckFilterClass.
		/// </summary>
		public string DefinitionTestSyntax {
			get { return dtc != null && dtc.Count > 0 ? dtc.ToStringQDF() : strSyntax; }
			set { strSyntax = value; dtc = value == null ? null : new DefTestCollection(value); }
		}
		private string strSyntax;
		[XmlIgnore]
		public DefTestCollection dtc { get; set; }

		[XmlIgnore]
		public override EntryTypes EntryType { get { return EntryTypes.Variable; } }

		public VariableResponse() { }

		public override Response Clone() {
			VariableResponse vr = (VariableResponse)MemberwiseClone();
			if (dtc != null)
				vr.dtc = dtc.Clone();
			return vr;
		}
	}
}
