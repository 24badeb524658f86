/*
 * Writes an exception's full text to the console and, when Show is true, also shows it in a
 * message box.
 */
using System;
using System.Windows.Forms;

public class GlobalErrorHandler
{
	#region " Static Members "

	public static void HandleError(Exception Ex, bool Show)
	{
		Console.WriteLine(Ex.ToString());
		if (Show)
			MessageBox.Show("Please note the following errors:\n" + Ex.ToString(), "Ringtone Maker");
	}
	#endregion
}
