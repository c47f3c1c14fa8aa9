using System;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
	/// <summary>
	/// Input settings of the selected responses, shared between the tool window and its
	/// listeners. Indeterminate stands for unset or mixed values.
	/// </summary>
	public class ToolResponseInput
	{
		/// <summary>
		/// Records which part changed last, so a listener can handle only that part.
		/// </summary>
		public enum WhatChanged : short { Unknown, Settings, Filter, Routing };
		public WhatChanged wcLast;
		public bool isInUse;
		public int howMany;
		public int ResponseAppliesTo;
		public string sAppliesTo;
		/// <summary>
		/// The input-allowed filter of the responses; null when none or when they differ.
		/// </summary>
		public BaseFilter bfResponse;
		/// <summary>
		/// The routing after the responses; null when none or when they differ.
		/// </summary>
		public RoutingAfterBlock rabResponse;
		public System.Windows.Forms.CheckState csFilter;
		public System.Windows.Forms.CheckState csRouting;
		public System.Windows.Forms.CheckState csSuspend;
		public System.Windows.Forms.CheckState csRefuse;
		public System.Windows.Forms.CheckState csSingle;
		public System.Windows.Forms.CheckState csFixed;
		public System.Windows.Forms.CheckState csEmbedded;
		public System.Windows.Forms.CheckState csIgnore;
		//
		public ToolResponseInput()
		{
			ClearAll();
		}
		//
		#region Public Methods
		//
		public void ClearAll()
		{
			wcLast = WhatChanged.Unknown;
			isInUse = false;
			howMany = 0;
			ResponseAppliesTo = 0;
			sAppliesTo = null;
			bfResponse = null;
			rabResponse = null;
			csFilter = System.Windows.Forms.CheckState.Indeterminate;
			csRouting = System.Windows.Forms.CheckState.Indeterminate;
			csSuspend = System.Windows.Forms.CheckState.Indeterminate;
			csRefuse = System.Windows.Forms.CheckState.Indeterminate;
			csSingle = System.Windows.Forms.CheckState.Indeterminate;
			csFixed = System.Windows.Forms.CheckState.Indeterminate;
			csEmbedded = System.Windows.Forms.CheckState.Indeterminate;
			csIgnore = System.Windows.Forms.CheckState.Indeterminate;
		}
		#endregion PublicMethods
	}
	//
	//======================== Event Arguments ========================
	//
	public class EventArgsToolResponseInput : System.EventArgs
	{
		/// <summary>
		/// The form that raised the event.
		/// </summary>
		public object who;
		public ToolResponseInput tri;
		//
		public EventArgsToolResponseInput(object who, ToolResponseInput tri)
		{
			this.who = who;
			this.tri = tri;
		}
		//
	}
}
