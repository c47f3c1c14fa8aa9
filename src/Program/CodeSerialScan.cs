/*
 * Declares plain containers for scan results per serial, plus an empty CodeSerialScan class.
 * SerialScanDetails groups a serial with its call history (SerialHistoryDetails) and the entries
 * reported with data (SerialEntriesToReport), along with status, attempt count and percentage
 * fields.
 */
using System;
using System.Windows;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Collections.Generic;
using Microsoft.Win32;
using VeldaTro.Britenix.Portable.Library;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Windows.Forms;

namespace VeldaTro.Britenix.Program {
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	class CodeSerialScan {
	}
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public class SerialScanDetails {
		public Int64 Serial { get; set; }
		/// <summary>
		/// The lists are not created here, so a new instance holds null until the caller assigns
		/// them.
		/// </summary>
		public List<SerialHistoryDetails> ShdList { get; set; }
		public List<SerialEntriesToReport> SetrWithData { get; set; }
		public FileContentType Fct { get; set; }
		public HowEnded HeEnded { get; set; }
		public SampleStatus SsStatus { get; set; }
		public int NumberOfTries { get; set; }
		public Int32 Percent { get; set; }
	}
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public class SerialHistoryDetails {
		/// <summary>
		/// Each item records when a call was made, its result text and the agent as given.
		/// </summary>
		public DateTime DtCalled { get; set; }
		public String StrResult { get; set; }
		public String StrAgent { get; set; }
	}
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	public class SerialEntriesToReport {
		public Entry EntryToReport { get; set; }
		/// <summary>
		/// Pairs an entry with one response number, so a single entry can appear once for each
		/// reported response.
		/// </summary>
		public Int32 ResponseNumber { get; set; }
	}

}
