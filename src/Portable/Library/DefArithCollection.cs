using System.Collections.Generic;
using System.Text;

namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// An arithmetic definition: the syntax as written and, once CheckDefinitionsClass has
	/// parsed it, its items in order.
	/// </summary>
	public class DefArithCollection : List<DefArith> {
		public string Syntax { get; set; }
		public DefStatus DefinitionStatus { get; set; }

		public DefArithCollection() { }

		public DefArithCollection(string Syntax) { this.Syntax = Syntax; }

		public DefArithCollection(DefArith da) { Add(da); }

		public string ToStringQDF() {
			if (Count == 0)
				return Syntax ?? "";
			StringBuilder sb = new StringBuilder();
			foreach (DefArith da in this)
				sb.Append(da.ToStringQDF());
			return sb.ToString();
		}

		public string ToStringSpaced() {
			if (Count == 0)
				return Syntax ?? "";
			StringBuilder sb = new StringBuilder();
			foreach (DefArith da in this)
				sb.Append(da.ArithType == DefArithTypes.Operator ? " " + da.ToStringQDF() + " " : da.ToStringQDF());
			return sb.ToString().Replace("(  ", "(").Replace("  )", ")").Trim();
		}

		public void ReplaceSyntax() { Syntax = ToStringQDF(); }

		/// <summary>
		/// Parses the syntax when not yet done and removes operators left at the ends or
		/// doubled, and empty brackets. True when anything changed.
		/// </summary>
		public bool TidyUpDefinition() {
			if (Count == 0 && !string.IsNullOrWhiteSpace(Syntax))
				CheckDefinitionsClass.ParseArith(Syntax, this);
			bool bChanged = false;
			for (int i = Count - 1; i >= 0; i--) {
				if (i >= Count)
					continue;
				if (this[i].Operator == ")" && i > 0 && this[i - 1].Operator == "(") {
					RemoveRange(i - 1, 2);
					bChanged = true;
				}
				else if (IsOperator(this[i]) && (i == 0 || i == Count - 1 || IsOperator(this[i - 1]) || this[i - 1].Operator == "(" || this[i + 1].Operator == ")")) {
					RemoveAt(i);
					bChanged = true;
				}
			}
			return bChanged;
		}

		static bool IsOperator(DefArith da) { return da.ArithType == DefArithTypes.Operator && da.Operator != "(" && da.Operator != ")"; }

		public DefArithCollection Clone() {
			DefArithCollection dac = new DefArithCollection(Syntax);
			dac.DefinitionStatus = DefinitionStatus;
			foreach (DefArith da in this)
				dac.Add(da.Clone());
			return dac;
		}

		public override string ToString() { return ToStringSpaced(); }
	}
}
