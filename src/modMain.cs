/*
 * Program entry point. It first deletes leftover files from the application folder, then shows the
 * main form and runs the message loop through a shared ApplicationContext, which ends when that
 * form closes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

public class modMain
{

	public static ApplicationContext ac = null;
	[System.STAThread()]
	static void Main()
	{
        CleanupFolder();
		frmMain FormMain = new frmMain();
		FormMain.Show();
		ac = new ApplicationContext(FormMain);
		Application.Run(ac);
	}

	private static void CleanupFolder()
	{
		try {
			string strPath = Helpers.App_Path();
			DirectoryInfo objCurrent = new DirectoryInfo(strPath);
			foreach (FileInfo objFile in objCurrent.GetFiles()) {
				// Extension checks are case-sensitive, so a file ending in .PDB is left in place.
				// A file that cannot be deleted is logged and skipped, and the loop continues.
				if (objFile.Extension == ".pdb") {
					try {
						objFile.Delete();
					} catch (Exception ex) {
						System.Diagnostics.Debug.WriteLine(ex.ToString());
					}
				} else if (objFile.Extension == ".scc") {
					try {
						objFile.Delete();
					} catch (Exception ex) {
						System.Diagnostics.Debug.WriteLine(ex.ToString());
					}
				}
				if (objFile.Name == "UpdateVersion.xml") {
					try {
						objFile.Delete();
					} catch (Exception ex) {
						System.Diagnostics.Debug.WriteLine(ex.ToString());
					}
				}
			}
		} catch (Exception ex) {
			Debug.WriteLine(ex.ToString());
		}
	}
}
