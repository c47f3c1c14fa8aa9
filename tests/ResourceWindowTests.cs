using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;
using VeldaTro.Britenix.Program;
using Xunit;

namespace Britenix.Tests {
	/// <summary>
	/// The windows whose designer code reads a .resx through ComponentResourceManager, each made as
	/// its caller makes it on the small project of ProgramDriver.
	/// </summary>
	public class ResourceWindowTests {
		static T Get<T>(object o, string name) {
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		/// <summary>Selects the entry at this row of the main list, as SetSelectedList reads it.</summary>
		static void Select(ProgramDriver d, int row) {
			foreach (ListViewItem lvi in d.Field<ListView>("listViewEntries").Items)
				lvi.Selected = lvi.Index == row;
			typeof(Companion).GetMethod("SetSelectedList", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(bool) }, null).Invoke(d.Main, new object[] { true });
		}

		[Fact]
		public void EachWindowOpensWithItsResources() {
			using (ProgramDriver d = new ProgramDriver()) {
				ProjectDistinct pd = d.Field<ProjectDistinct>("pdMain");
				List<string> faults = new List<string>();
				string opening = null;
				void Fault(Exception e) => faults.Add(opening + ": " + (e.InnerException ?? e).GetType().Name + " " + (e.InnerException ?? e).Message);
				// A fault in a Load handler reaches ThreadException, not the caller.
				System.Threading.ThreadExceptionEventHandler onThread = (s, e) => Fault(e.Exception);
				Application.ThreadException += onThread;
				// owner is the window its caller opens it from (AddOwnedForm, or Owner = this); modal as its caller shows it.
				void Open(string name, Func<Form> make, Form owner = null, bool modal = false) {
					opening = name;
					d.Run(() => {
						try {
							Form f = make();
							f.Owner = owner;
							if (modal)
								f.ShowDialog();
							else
								f.Show();
						}
						catch (Exception e) { Fault(e); }
					});
				}
				Assert.Equal("&File", Get<MenuItem>(d.Main, "menuFile").Text);

				Open("FormCheckData", () => new FormCheckData(d.Main, pd), d.Main);
				Open("FormDataView", () => new FormDataView(d.Main, pd, new InputWindowOptions(new InputFileOptions(DataInputType.Quantum), false),
					null, false, DataGeneral.DataEditChecksNormal(pd.Pdp.RejectUnallocated), false, false), d.Main);
				Open("FormLicenceSplash", () => new FormLicenceSplash(d.Main, 3021, new LicenceDetails(), 7));
				Open("FormRenameColumns", () => {
					DataTable dt = new DataTable();
					dt.Columns.Add("Q1");
					return new FormRenameColumns(d.Main, pd.Pdp, dt);
				});
				Select(d, 0);
				Open("FormRenameEntries", () => new FormRenameEntries(d.Main, pd), null, true);
				Open("FormToolResponseAnalysis", () => new FormToolResponseAnalysis(d.Main, new ToolResponseAnalysis()));
				Open("FormCreateFilters", () => new FormCreateFilters(d.Main, pd), d.Main);
				Open("FormDataExport", () => new FormDataExport(d.Main, pd, null), d.Main);
				Open("FormDataExtract", () => {
					DataTable dt = new DataTable();
					dt.Columns.Add("Q1");
					return new FormDataExtract(d.Main, dt, new DataExtractDetails(), out DataTable extracted);
				});
				Open("FormDataMerge", () => new FormDataMerge(d.Main, pd), d.Main);
				Open("FormDataPrepare", () => new FormDataPrepare(d.Main, pd, new DataFileDataList()));
				Open("FormLicenceCheck", () => new FormLicenceCheck(d.Main, new LicenceDetailsCollection()), null, true);
				FormWeighting fw = new FormWeighting(d.Main, pd);
				Open("FormWeightSave", () => new FormWeightSave(d.Main, pd, fw), fw, true);
				Open("FormWeightTargets", () => new FormWeightTargets(d.Main, pd, fw, Get<FormWeighting.WeightTargetEntries>(fw, "wte")), fw, true);
				fw.Dispose();
				Open("FormProjectOpen", () => new FormProjectOpen(d.Main, d.Folder, false, false, false), null, true);

				d.Keep.Add(typeof(FormProjectGlobal));
				FormProjectGlobal global = null;
				Open("FormProjectGlobal", () => global = new FormProjectGlobal(d.Main, pd, true));
				d.Keep.Add(typeof(FormEntryUpdate));
				Select(d, 3);
				FormEntryUpdate update = null;
				Open("FormEntryUpdate", () => update = new FormEntryUpdate(d.Main, pd, new FormEntryUpdate.EntryUpdateInfo(), false, false), d.Main);
				Application.ThreadException -= onThread;

				Assert.Empty(faults);
				Assert.True(global.Visible && update.Visible);
				Assert.Equal("General", Get<TabPage>(global, "tabPageGeneral").Text);
				// The variable V1 is shown in its UserControlVariable, with the tab images of its resx: blank, not black.
				ImageList tabs = Get<ImageList>(Get<UserControlVariable>(update, "usercontrolV"), "imageListTabVariable");
				Assert.Equal(4, tabs.Images.Count);
				Assert.Equal(0, ((System.Drawing.Bitmap)tabs.Images[0]).GetPixel(8, 8).A);
				// FormWeightSave closes itself at once when nothing is left to save; the others stayed open until closed.
				foreach (string name in new[] { "FormCheckData", "FormDataView", "FormLicenceSplash", "FormRenameColumns", "FormRenameEntries",
					"FormToolResponseAnalysis", "FormCreateFilters", "FormDataExport", "FormDataExtract", "FormDataMerge", "FormDataPrepare",
					"FormLicenceCheck", "FormWeightTargets", "FormProjectOpen" })
					Assert.Contains(d.Seen, x => x.StartsWith(name + ":"));
			}
		}
	}
}
