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
			foreach (FileInfo strFile in objCurrent.GetFiles()) {
				if (strFile.Extension == ".pdb") {
					try {
						strFile.Delete();
					} catch (Exception ex) {
						System.Diagnostics.Debug.WriteLine(ex.ToString());
					}
				} else if (strFile.Extension == ".scc") {
					try {
						strFile.Delete();
					} catch (Exception ex) {
						System.Diagnostics.Debug.WriteLine(ex.ToString());
					}
				}
				if (strFile.Name == "UpdateVersion.xml") {
					try {
						strFile.Delete();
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
