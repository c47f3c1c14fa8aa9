/*
 * Flattens a block of respondent data into a long table with one row per respondent and entry, or
 * one row per chosen response when multi answers are split. MakeListSpread builds the DataSet and
 * its single table, applies an optional respondent filter, and then walks every included export
 * entry for each data row. Each answer type is formatted according to the entry's export settings
 * (ele.ethi) into the Serial, Entry, optional Text, Response and Response_Text columns. The number
 * of rows written is returned, and the table is handed back through sfdOutput.DtInUse.
 */
using System;
using System.Windows;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using VeldaTro.Britenix.Portable.Library;
using System.Windows.Markup;
using System.Windows.Controls;

namespace VeldaTro.Britenix.Program {
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	//---------------------------------------------------------------------------
	class CodeRunDataList {
	
		//---------------------------------------------------------------------------
		//---------------------------------------------------------------------------
		public static Int64 MakeListSpread(ProjectDetailsPortable Pdp, DataExportDetails ded, DataRecordBlock drb, DefTestCollection Dtc, 
            out DataLog dlLog, out SpreadFileDetails sfdOutput) {

			// The log is created before anything else because every DataRecordQuestionCheck built
			// below writes into this same instance.
			dlLog = new DataLog("", "", (Int64)100);
			DataEditChecks dc = drb.DataEditChecks;

			sfdOutput = new SpreadFileDetails(true) { CftSpread = CSVFileType.IntegrationWithHeaders,
				DsSpread = new DataSet(AllTexts.CON_Author_XML), Extracted = true };

			// Alloc table in the data set
			DataTable dt = new DataTable();
			// AcceptChanges is called on the empty DataSet, so the rows added later are the only
			// pending changes.
			sfdOutput.DsSpread.Tables.Add(dt);
			sfdOutput.DsSpread.AcceptChanges();
			sfdOutput.DtInUse = dt;

			// Add the column headers
			dt.Columns.Add(new DataColumn("Serial", Type.GetType("System.String") ));
			dt.Columns.Add(new DataColumn("Entry", Type.GetType("System.String") ));
			// The Text column exists only when AddQuestionText is set. Every branch below mirrors
			// this by writing cells through a running index nColX instead of fixed positions.
			if (ded.AddQuestionText)
				dt.Columns.Add(new DataColumn("Text", Type.GetType("System.String") ));
			dt.Columns.Add(new DataColumn("Response", Type.GetType("System.String") ));
			dt.Columns.Add(new DataColumn("Response_Text", Type.GetType("System.String") ));

			// Counts the rows written, and is returned even after an exception. In that case the
			// rows added before the failure stay in the table.
			Int64 intNext = 0;
			try {
				foreach (DataRow dr in drb.DataTable.Rows) {
					// Column 1 of each data row holds the serial as an Int64, and column 2 is read
					// as an int. Both are unboxed directly, so other stored types would throw.
					String strSerial = ((Int64)dr[1]).ToString();

					RawSerialDetail rsd = new RawSerialDetail((Int64)dr[1], (int)dr[2]);
					DataRecordQuestionCheck drqc = new DataRecordQuestionCheck(dc, null, rsd, dr, dlLog);

					DataLogItemTypes dltOut = DataLogItemTypes.None;
					// When the export filter is on, a respondent whose definition test returns
					// false is skipped entirely. No rows are written for that respondent.
					if (ded.useFilter) {
						bool outErrors = false;
						if (!drb.IsDefinitionTrue(drqc, "", Dtc, ref outErrors, ref dltOut))
							continue;
					}

					// Go through all the columns
					foreach (EntryListExport ele in ded.elec) {
						if (ele.includeEntry) {
							Entry ent = ele.GetEntry;

							drqc.Entry = ent;
							Int32 nCol = ele.ColumnInData;
							// Only entries with a positive data column, not hidden in the project
							// and with a non-null cell produce output. A row created here is added
							// to the table only by the branches that fill it.
							if ((nCol > 0) && !Pdp.IsEntryHidden(ent) && (dr[ele.ColumnInData] != DBNull.Value)) {
								drqc.Entry = ent;

								DataRow drx = dt.NewRow();

								if (ent.EntryType == EntryTypes.Statement) {
									Int32 nColX = 0;
									drx[nColX++] = strSerial;
									drx[nColX++] = ent.Name;
									if (ded.AddQuestionText)
										drx[nColX++] = ent.Text;

									// Statements always write one row: "1" with strTrue when the
									// cell reads as true, otherwise "0" with strFalse.
									if (GetCell.GetBoolFromDR(dr[ele.ColumnInData])) {
										drx[nColX++] = "1";
										drx[nColX++] = ele.ethi.strTrue;
									} else {
										drx[nColX++] = "0";
										drx[nColX++] = ele.ethi.strFalse;
									}
									dt.Rows.Add(drx);
									intNext++;
								} else if (ent.IsQuestionOrVariable) {
									DataLogItemTypes dlt = DataLogItemTypes.None;
									// A filtered entry moves on to the next export entry, not the
									// next respondent.
									if (drb.IsFiltered(drqc, ref dlt))
										continue;

									QueVarEntry qve = (QueVarEntry)ent;

									if (ent.AnswerType == AnswerType.Radio) {
										// Zero or negative codes, and codes that are not in the
										// response list, write no row. A response without text
										// falls back to strResponseBefore plus the formatted
										// number.
										Int32 num = GetCell.GetIntFromDR(dr[ele.ColumnInData]);
										if (num > 0) {
											// Find the response that corresponds to the data
											int index = qve.ResponseList.FindIndexOfNumber(num);
											if (index >= 0) {
												string strResponse = qve.ResponseList[index].TextWithoutHeaders();
												if (String.IsNullOrWhiteSpace(strResponse))
													strResponse = ele.ethi.strResponseBefore + num.ToString(ele.ethi.GetResponseFormat);

												Int32 nColX = 0;
												drx[nColX++] = strSerial;
												drx[nColX++] = ent.Name;
												if (ded.AddQuestionText)
													drx[nColX++] = ent.Text;

												drx[nColX++] = num.ToString(ele.ethi.GetResponseFormat);
												drx[nColX++] = strResponse;

												dt.Rows.Add(drx);
												intNext++;
											}
										}

									} else if (ent.AnswerType == AnswerType.Multi) {

										// An empty or blank cell leaves the code array empty. In
										// binary mode this still yields a string of zeros.
										Int32[] al = new Int32[0];
										String strData = GetCell.GetStringFromDR(dr[ele.ColumnInData]);
										if (!String.IsNullOrWhiteSpace(strData))
											al = DataConvert.GetMultiIntFromDataQuick(strData);

										// If as binary - need all responses - just output 
										if (ele.ethi.Emt == ExportMultiType.AsBinary) {
											StringBuilder strBld = new StringBuilder();
											// Binary mode writes one digit per response in list
											// order, skipping print-only responses. Responses
											// without text are skipped only when
											// csResponseUnallocated is Unchecked. For example,
											// responses 1, 2 and 3 with data "1,3" give "101"
											// followed by strMultiAfter.
											if (ele.ethi.csMultiBinary == System.Windows.Forms.CheckState.Checked) {
												foreach (Response rp in qve.ResponseList) {
													if (rp.PrintOnly)
														continue;

													if ((ele.ethi.csResponseUnallocated != System.Windows.Forms.CheckState.Unchecked) ||
														(!String.IsNullOrWhiteSpace(rp.TextWithoutHeaders()))) {
														bool fndX = false;
														foreach (Int32 ver in al) {
															if (ver == rp.ResponseNumber) {
																fndX = true;
																break;
															}
														}
														if (fndX)
															strBld.Append('1');
														else
															strBld.Append('0');
													}
												}
												strBld.Append(ele.ethi.strMultiAfter);
											} else {
												// Without the binary flag the Response cell lists
												// the chosen codes, with strResponseBefore written
												// first and strMultiSeparator between codes when the
												// separator is checked. Responses without text count
												// only when csResponseUnallocated is Checked.
												foreach (Int32 ver in al) {
													int index = qve.ResponseList.FindIndexOfNumber(ver);
													if (index >= 0) {
														String strResp = qve.ResponseList[index].TextWithoutHeaders();
														if ((!String.IsNullOrWhiteSpace(strResp)) || (ele.ethi.csResponseUnallocated == System.Windows.Forms.CheckState.Checked)) {
															if (strBld.Length == 0)
																strBld.Append(ele.ethi.strResponseBefore);

															if ((strBld.Length > 0) && (ele.ethi.csMultiSeparator == System.Windows.Forms.CheckState.Checked))
																strBld.Append(ele.ethi.strMultiSeparator);

															strBld.Append(ver.ToString(ele.ethi.GetResponseFormat));
														}
													}
												}
											}
											// When no code qualified, strResponseEmptyMulti stands
											// in, so the Response cell is never blank because of
											// an empty builder.
											String strNum = "";
											if (strBld.Length > 0)
												strNum = strBld.ToString();
											else
												strNum = ele.ethi.strResponseEmptyMulti;

											// The builder is reused for the text column. Texts are
											// joined with the fixed "; " only when the separator
											// is checked and are run together otherwise, with
											// untexted responses shown as numbers only when
											// allowed.
											strBld.Length = 0;
											foreach (Int32 ver in al) {
												int index = qve.ResponseList.FindIndexOfNumber(ver);
												if (index >= 0) {
													String strResp = qve.ResponseList[index].TextWithoutHeaders();
													if (!String.IsNullOrWhiteSpace(strResp)) {
														if ((strBld.Length > 0) && (ele.ethi.csMultiSeparator == System.Windows.Forms.CheckState.Checked))
															strBld.Append("; ");
														strBld.Append(strResp);
													} else {
														if (ele.ethi.csResponseUnallocated == System.Windows.Forms.CheckState.Checked) {
															if ((strBld.Length > 0) && (ele.ethi.csMultiSeparator == System.Windows.Forms.CheckState.Checked))
																strBld.Append("; ");
															strBld.Append(ver.ToString(ele.ethi.GetResponseFormat));
														}
													}
												}
											}
											String strResponse = strBld.ToString();

											Int32 nColX = 0;
											drx[nColX++] = strSerial;
											drx[nColX++] = ent.Name;
											if (ded.AddQuestionText)
												drx[nColX++] = ent.Text;

											drx[nColX++] = strNum;
											drx[nColX++] = strResponse;
											dt.Rows.Add(drx);
											intNext++;

										} else {
											// Split mode writes one row per chosen code. A fresh
											// row is created for each code, and codes that are
											// missing from the list or have no text (when
											// unallocated responses are not allowed) are skipped.
											foreach (Int32 ver in al) {
												drx = dt.NewRow();
												int index = qve.ResponseList.FindIndexOfNumber(ver);
												if (index >= 0) {
													string strResp = qve.ResponseList[index].TextWithoutHeaders();
													string strNum = "";
													string strResponse = "";
													if (!String.IsNullOrWhiteSpace(strResp)) {
														strNum = ver.ToString();
														strResponse = strResp;
													} else if (ele.ethi.csResponseUnallocated == System.Windows.Forms.CheckState.Checked) {
														strNum = ver.ToString();
														strResponse = ele.ethi.strResponseBefore + ver.ToString(ele.ethi.GetResponseFormat);
													} else
														continue;

													Int32 nColX = 0;
													drx[nColX++] = strSerial;
													drx[nColX++] = ent.Name;
													if (ded.AddQuestionText)
														drx[nColX++] = ent.Text;

													// With the binary flag the Response cell is "1",
													// marking that the response was chosen, instead of
													// the response number.
													if (ele.ethi.csMultiBinary == System.Windows.Forms.CheckState.Checked)
														drx[nColX++] = "1";
													else
														drx[nColX++] = strNum;
													drx[nColX++] = strResponse;

													dt.Rows.Add(drx);
													intNext++;
												}
											}
										}

									} else if (ent.HasResponseAsValue) {
										String strUniqueValue = "";
										String strValue = "";
										if (ent.AnswerType == AnswerType.OpenNumeric) {
											// Numeric and real values use the same formatted
											// string for both output columns. Reals use the
											// entry's own decimal places when these are above
											// zero.
											strUniqueValue = GetCell.GetLongFromDR(dr[ele.ColumnInData]).ToString(ele.ethi.GetIntegerFormat);
											strValue = strUniqueValue;

										} else if (ent.AnswerType == AnswerType.OpenReal) {
											double dble = GetCell.GetDoubleFromDR(dr[ele.ColumnInData]);

											if (qve.DecimalPlaces > 0)
												strUniqueValue = dble.ToString(ele.ethi.GetFloatFormatDecimal(qve.DecimalPlaces));
											else
												strUniqueValue = dble.ToString(ele.ethi.GetFloatFormat);

											strValue = strUniqueValue;
										} else if (ent.AnswerType == AnswerType.OpenDate) {
											// Date is output as YYYYMMDD
											DateTime dt1 = GetCell.GetDateTimeFromDR(dr[ele.ColumnInData]);
											// Format D8 left-pads the packed date to eight digits.
											// The readable form in Response_Text follows
											// csDateTimeLong.
											Int32 nV = DataConvertDT.DateTimeToYYYYMMDD(dt1);
											strUniqueValue = nV.ToString("D8");
											if (ele.ethi.csDateTimeLong == System.Windows.Forms.CheckState.Checked)
												strValue = dt1.ToLongDateString();
											else
												strValue = dt1.ToShortDateString();
										} else if (ent.AnswerType == AnswerType.OpenTime) {
											// Time is output as HHMMSS
											DateTime dt1 = GetCell.GetDateTimeFromDR(dr[ele.ColumnInData]);
											// For example, 9:05:07 packs to 90507, and D6 writes
											// it as "090507".
											Int32 nV = DataConvertDT.DateTimeToHHMMSS(dt1);
											strUniqueValue = nV.ToString("D6");
											if (ele.ethi.csDateTimeLong == System.Windows.Forms.CheckState.Checked)
												strValue = dt1.ToLongTimeString();
											else
												strValue = dt1.ToShortTimeString();
										}

										Int32 nColX = 0;
										drx[nColX++] = strSerial;
										drx[nColX++] = ent.Name;
										if (ded.AddQuestionText)
											drx[nColX++] = ent.Text;
										drx[nColX++] = strUniqueValue;
										drx[nColX++] = strValue;
										dt.Rows.Add(drx);
										intNext++;
									} else if ((ent.AnswerType == AnswerType.OpenShortText) || (ent.AnswerType == AnswerType.OpenLongText)) {
										String strValue = GetCell.GetStringFromDR(dr[ele.ColumnInData]);

										Int32 nColX = 0;
										drx[nColX++] = strSerial;
										drx[nColX++] = ent.Name;
										if (ded.AddQuestionText)
											drx[nColX++] = ent.Text;
										// Text answers have no code, so the Response cell holds a
										// single space and the text goes into Response_Text.
										drx[nColX++] = " ";
										drx[nColX++] = strValue;
										dt.Rows.Add(drx);
										intNext++;
									}
								}
							}
						}
					}
				}

			} catch (Exception exc) {
				// Any failure ends the whole export at that point. The message is shown, and the
				// partial count below is still returned.
				System.Windows.Forms.MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
			return intNext;
		}
	}
}
