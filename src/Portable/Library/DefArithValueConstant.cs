using System.Globalization;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// A number in an arithmetic definition; "u" when it is the missing value.
	/// </summary>
	public class DefArithValueConstant : DefArith {
		public double Value { get; set; }

		public DefArithValueConstant() { ArithType = DefArithTypes.Number; }

		public DefArithValueConstant(MRdouble Value) : this() { this.Value = Value.Value; }

		public override string ToStringQDF() {
			return Value == GeneralTypes.MRdouble ? "u" : Value.ToString(CultureInfo.InvariantCulture);
		}
	}
}
