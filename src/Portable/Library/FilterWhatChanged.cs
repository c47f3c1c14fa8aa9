namespace VeldaTro.Britenix.Portable.Library {
	/// <summary>
	/// What changed in a filter, passed with EventArgsFilterUpdated.
	/// </summary>
	public enum FilterWhatChanged {
		Data,
		WhatBreakdown,
		FilterUse,
		DataTypeChanged,
		ResponseText,
	}
}
