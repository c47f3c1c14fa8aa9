using System.Xml.Serialization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// One item of an arithmetic definition. The base class covers numbers and the operators
	/// + - * / ( ); items on entries derive from DefArithEntry and DefArithMinMax.
	/// </summary>
	[XmlInclude(typeof(DefArithEntry)), XmlInclude(typeof(DefArithMinMax)), XmlInclude(typeof(DefArithValueConstant))]
	public class DefArith {
		public DefArithTypes ArithType { get; set; }
		/// <summary>
		/// The operator character when ArithType is Operator.
		/// </summary>
		public string Operator { get; set; }

		[XmlIgnore]
		public virtual bool ArithRefersToEntry { get { return false; } }
		[XmlIgnore]
		public bool ArithIsSimpleFunction { get { return ArithType == DefArithTypes.count || ArithType == DefArithTypes.score; } }
		[XmlIgnore]
		public bool ArithIsMinMax { get { return ArithType == DefArithTypes.NetResponsesMin || ArithType == DefArithTypes.NetResponsesMax || ArithType == DefArithTypes.Min || ArithType == DefArithTypes.Max; } }

		public DefArith() { }

		public DefArith(DefArithTypes ArithType, string Operator) {
			this.ArithType = ArithType;
			this.Operator = Operator;
		}

		public virtual string ToStringQDF() { return Operator ?? ""; }

		public virtual DefArith Clone() { return (DefArith)MemberwiseClone(); }
	}
}
