/*
 * Holds the option states shown in FormToolResponseAnalysis and what they apply to. The form and
 * event subscribers share one instance by reference. EventArgsToolResponseAnalysis carries that
 * instance together with its sender.
 */
using System;
namespace VeldaTro.Britenix.Program
{
	public class ToolResponseAnalysis
	{
		public enum WhatChanged : short { Unknown, Score, Settings };
		/// <summary>
		/// Records which group the form last wrote, either the score or the other options; it is
		/// Unknown after ClearAll.
		/// </summary>
		public WhatChanged wcLast;
		public bool isInUse;
		public int howMany;
		public int ResponseAppliesTo;
		/// <summary>
		/// The form stores 0 or a value from its rank-level box, and displays -1 as "{?}".
		/// </summary>
		public int RankLevel;
		public string sAppliesTo;
		public string sScoreAsText;
		/// <summary>
		/// Indeterminate means no value and is shown on the form as a greyed checkbox.
		/// </summary>
		public System.Windows.Forms.CheckState csScore;
		public System.Windows.Forms.CheckState csZero;
		public System.Windows.Forms.CheckState csSuppress;
		public System.Windows.Forms.CheckState csRankStart;
		public System.Windows.Forms.CheckState csRankFinish;
		public System.Windows.Forms.CheckState csNewPage;
		public System.Windows.Forms.CheckState csBase;
		public System.Windows.Forms.CheckState csNoFigures;
		public System.Windows.Forms.CheckState csSum;
		public System.Windows.Forms.CheckState csIgnore;
		//
		public ToolResponseAnalysis()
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
			sAppliesTo = null;
			sScoreAsText = null;
			csSuppress = System.Windows.Forms.CheckState.Indeterminate;
			csZero = System.Windows.Forms.CheckState.Indeterminate;
			csRankStart = System.Windows.Forms.CheckState.Indeterminate;
			csRankFinish = System.Windows.Forms.CheckState.Indeterminate;
			RankLevel = 0;
			csNewPage = System.Windows.Forms.CheckState.Indeterminate;
			csBase = System.Windows.Forms.CheckState.Indeterminate;
			csNoFigures = System.Windows.Forms.CheckState.Indeterminate;
			csSum = System.Windows.Forms.CheckState.Indeterminate;
			csIgnore = System.Windows.Forms.CheckState.Indeterminate;
		}
		#endregion PublicMethods
	}	
	//
	//======================== Event Arguments ========================
	//
	public class EventArgsToolResponseAnalysis : System.EventArgs
	{
		/// <summary>
		/// The form that raised the event.
		/// </summary>
		public object who;
		public ToolResponseAnalysis tra;
		//
		public EventArgsToolResponseAnalysis(object who, ToolResponseAnalysis tra)
		{
			this.who = who;
			this.tra = tra;
		}
		//
	}
}
