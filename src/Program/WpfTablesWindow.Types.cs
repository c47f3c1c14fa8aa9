using System;
using System.Data.SqlTypes;
using System.ComponentModel;

using System.Deployment.Application;

using Microsoft.Win32;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;


using VeldaTro.Britenix.Program;



namespace VeldaTro.Britenix.Program
{
	/// <summary>
	/// The tables management window for the program.
	/// </summary>
	public partial class WpfTablesWindow : Window
	{
		#region Private Enums *********************************

		private enum TableContextCreateType
		{
			/// <summary>
			/// Zero is the default of an enum, so an unset value reads as Unknown.
			/// </summary>
			Unknown = 0,
			Cols = 1,
			Rows = 2,
			Grid = 3,
			Mixed = 4
		} // TableContextCreateType

		private enum TableUseLevel
		{
			/// <summary>
			/// An unset use level reads as No.
			/// </summary>
			No = 0,
			Yes = 1,
			AllowNotUse = 2,
			Absolute = 3
		} // TableUseLevel

		private enum TableWhereToAdd
		{
			/// <summary>
			/// An unset value reads as Top.
			/// </summary>
			Top = 0,
			Before = 1,
			After = 2,
			Bottom = 3
		} // TableWhereToAdd

		#endregion  Private Enums

		#region Delegates *************************************

		public delegate void DataOpenCancelledDelegate(object sender, EventArgs ea);
		public delegate void DataOpenFinishedDelegate(object sender, CancelEventArgs cea);
		public delegate void DataOpenNewFileDelegate(object sender, EventArgs ea);
		internal delegate void InvokeDelegate();

		#endregion  Delegates

		#region Item Style Event Setters **********************

		/// <summary>
		/// Adds the drag and drop mouse handlers of the groups list to an item style.
		/// </summary>
		private void AddGroupsListItemEventSetters(Style style)
		{
			// Preview events tunnel, so these handlers see each press, move and release before the
			// item handles them itself, such as for selection. Setters cannot be added to a style
			// once it is sealed by use, so this must run before the style is applied.
			style.Setters.Add(new EventSetter(UIElement.PreviewMouseLeftButtonDownEvent,
				new MouseButtonEventHandler(GroupsList_PreviewMouseLeftButtonDown)));
			style.Setters.Add(new EventSetter(UIElement.PreviewMouseMoveEvent,
				new MouseEventHandler(GroupsList_PreviewMouseMove)));
			style.Setters.Add(new EventSetter(UIElement.PreviewMouseLeftButtonUpEvent,
				new MouseButtonEventHandler(GroupsList_PreviewMouseLeftButtonUp)));
		} // AddGroupsListItemEventSetters

		/// <summary>
		/// Adds the drag and drop mouse handlers of the entries list to an item style.
		/// </summary>
		private void AddEntriesListItemEventSetters(Style style)
		{
			// The entries list gets the same three handlers, under the same rule about sealed
			// styles.
			style.Setters.Add(new EventSetter(UIElement.PreviewMouseLeftButtonDownEvent,
				new MouseButtonEventHandler(EntriesList_PreviewMouseLeftButtonDown)));
			style.Setters.Add(new EventSetter(UIElement.PreviewMouseMoveEvent,
				new MouseEventHandler(EntriesList_PreviewMouseMove)));
			style.Setters.Add(new EventSetter(UIElement.PreviewMouseLeftButtonUpEvent,
				new MouseButtonEventHandler(EntriesList_PreviewMouseLeftButtonUp)));
		} // AddEntriesListItemEventSetters

		#endregion  Item Style Event Setters

	} // WpfTablesWindow Class
} // VeldaTro.Britenix.Program Namespace
