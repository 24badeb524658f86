/*
 * Static helpers for the application folder, an XML settings file kept beside the executable, file
 * downloads and phone-number formatting. SettingsFile loads the file from disk on every access and
 * writes a built-in default document when none exists. The provider and startup-notice lookups
 * each read through it, so they always see the file as it is at that moment. GetFreshFile checks
 * connectivity with InternetConnected before downloading into a temporary file and swapping it in.
 * Most lookups catch exceptions, write them to the debug output and return a fallback value
 * instead of throwing.
 */
using System;
using System.IO;
using System.Xml;

internal class Helpers
{

	public static string App_Path()
	{
		return AppDomain.CurrentDomain.BaseDirectory;
	}

	/// <summary>
	/// Each get builds a new XmlDocument, so changes made to a returned document stay in memory
	/// unless the caller saves them. A missing file is replaced by DefaultDoc, so callers always
	/// receive a document with the same root layout.
	/// </summary>
	public static XmlDocument SettingsFile {
		get {
			string Path = App_Path();
			Path = System.IO.Path.Combine(Path, "RipperSettings.xml");
			XmlDocument xDoc = new XmlDocument();
			// With no resolver, loading does not fetch any external DTD or entity the file may
			// reference.
			xDoc.XmlResolver = null;
			if (File.Exists(Path)) {
				xDoc.Load(Path);
			} else {
				xDoc.LoadXml(DefaultDoc);
				try {
					// A failed save, for example in a read-only folder, is only logged, and the
					// in-memory default is still returned.
					xDoc.Save(Path);
				} catch (Exception ex) {
					System.Diagnostics.Debug.WriteLine(ex.ToString());
				}
			}
			return xDoc;
		}
	}

	public static string SettingsFilePathName()
	{
		string Path = App_Path();
		Path = System.IO.Path.Combine(Path, "RipperSettings.xml");
		return Path;
	}

	public static string DownloadedFileName(string FileName)
	{
		string Path = App_Path();
		Path = System.IO.Path.Combine(Path, FileName);
		return Path;
	}

	/// <summary>
	/// Default layout: a providers element whose default attribute names a provider id, three
	/// provider entries carrying id, name, url and signupurl, and a startupnotice element with its
	/// text attribute. No provider carries a helpurl attribute.
	/// </summary>
	private static string DefaultDoc {
		get {
			string str = "";
			str += "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
			str += "<ripper>";
			str += "<providers default=\"0\">";
			str += "<provider id=\"0\" name=\"Endless Tunes\" url=\"http://www.endlesstunes.example?cid=rr\" signupurl=\"http://www.endlesstunes.example/selectproduct.aspx?cid=rr\"/>";
            str += "<provider id=\"1\" name=\"Endless Tunes\" url=\"http://www.endlesstunes.example?cid=rr\" signupurl=\"http://www.endlesstunes.example/register1.aspx?cid=rr\"/>";
			str += "<provider id=\"2\" name=\"Star Tones\"  url=\"http://www.startones.example?cid=rr\" signupurl=\"http://www.startones.example/register1.aspx?cid=rr\"/>";
			str += "</providers>";
            str += "<startupnotice text=\"To send MP3 Real Tones to your phone you must have a music CD in your personal computer CD tray or a copy of the MP3 music on your personal computer.  The Ringtone Ripper will convert any MP3 or music CD track and send it to your phone if you are a registered user at one of our participating ringtone web sites such as Star Tones (www.startones.example), Endless Tunes (www.endlesstunes.example) or Endless Tunes (www.endlesstunes.example).\n\nIf you do not have a music CD or MP3 music on your PC, you can download any MP3 from the internet and use the Ringtone Ripper to convert the MP3 file to a ringtone and send it to your phone.\n\nTo download MP3's to your personal computer from the internet, right-click on the link to the MP3 and select &quot;Save Target As.&quot;  Your MP3 file is now ready to be converted by the Ringtone Ripper.\n\nYou can also preview and download all the hot music hits, MP3s and CD tracks at http://www.walmart.com/catalog/catalog.gsp?cat=202050 at no additional charge.\"/>";
			str += " </ripper>";
			return str;
		}
	}

	/// <summary>
	/// A missing providers node or default attribute makes the lookup throw inside the try, so the
	/// result falls back to 0.
	/// </summary>
	public static int GetDefaultProviderID()
	{
		XmlDocument xSettingsFile = SettingsFile;
		XmlNode xNode = xSettingsFile.DocumentElement.SelectSingleNode("/ripper/providers");
		try {
			return int.Parse(xNode.Attributes.GetNamedItem("default").Value);
		} catch (Exception ex) {
			System.Diagnostics.Debug.WriteLine(ex.ToString());
			return 0;
		}
	}

	public static string GetStartupNoticeText()
	{
		XmlDocument xSettingsFile = SettingsFile;
		XmlNode xNode = xSettingsFile.DocumentElement.SelectSingleNode("/ripper/startupnotice");
		try {
			return xNode.Attributes.GetNamedItem("text").Value;
		} catch (Exception ex) {
			System.Diagnostics.Debug.WriteLine(ex.ToString());
			return "";
		}
	}

	public static void GetFreshSettings()
	{
	}

	/// <summary>
	/// Get an image file
	/// </summary>
	/// <param name="FileName"></param>
	/// <remarks></remarks>
	public static void GetFreshFile(string FileName)
	{
		if (InternetConnected()) {
			try {
				// The download goes to a file with an extra .tmp suffix. If it fails, the
				// exception skips the move and any earlier copy of the file stays in place.
				string Path = DownloadedFileName(FileName) + ".tmp";
				CreatePath(System.IO.Path.GetDirectoryName(Path));
				if (File.Exists(Path)) {
					File.Delete(Path);
				}
				if (!File.Exists(Path)) {
					// Backslashes become URL slashes, so a FileName of images\logo.gif is fetched
					// from the images/logo.gif path on the server and saved as images\logo.gif
					// under the application folder.
					var fn = "http://www.clientfiles.example/clientdata/" + FileName.Replace("\\", "/");
					using (var xNet = new System.Net.WebClient())
						xNet.DownloadFile(fn, Path);
					// An existing target is deleted first because File.Move throws when the
					// destination already exists.
					if (File.Exists(Path)) {
						if (File.Exists(DownloadedFileName(FileName)))
							File.Delete(DownloadedFileName(FileName));
					}
					File.Move(Path, DownloadedFileName(FileName));
				}
			} catch (Exception ex) {
				System.Diagnostics.Debug.WriteLine(ex.ToString());
			}
		}
	}

	public static string GetFileContents(string FileName)
	{
		System.IO.TextReader objTextReader = File.OpenText(FileName);
		string strData = objTextReader.ReadToEnd();
		objTextReader.Close();
		objTextReader = null;
		return strData;
	}

	/// <summary>
	/// Connectivity means that one small test file could be downloaded. Any exception, from DNS
	/// through HTTP errors, counts as offline. The call blocks until the request finishes or fails.
	/// </summary>
	public static bool InternetConnected()
	{
        System.Net.WebClient xNet = null;
        try {
			xNet = new System.Net.WebClient();
			xNet.DownloadData("http://www.tonesvendor.example/webservice/internet-test.xml");
			xNet.Dispose();
			xNet = null;
			return true;
		} catch (Exception ex) {
			System.Diagnostics.Debug.WriteLine(ex.ToString());
			if (xNet != null)
				xNet.Dispose();
		}
		return false;
	}

	/// <summary>
	/// Returns the helpurl of the first provider whose numeric id matches. A provider that lacks
	/// the attribute, or has an id that does not parse, makes the method return an empty string at
	/// once, even if a later provider would match.
	/// </summary>
	public static string GetServiceProviderHelp(int ProviderID)
	{
		XmlDocument xSettingsFile = SettingsFile;
		XmlNodeList xProviders = xSettingsFile.DocumentElement.SelectNodes("/ripper/providers/provider");
		foreach (XmlNode xNode in xProviders) {
			try {
				int ID = int.Parse(xNode.Attributes.GetNamedItem("id").Value);
				if (ID == ProviderID)
					return xNode.Attributes.GetNamedItem("helpurl").Value;
			} catch (Exception ex) {
				System.Diagnostics.Debug.WriteLine(ex.ToString());
				return "";
			}
		}
		return "";
	}

	/// <summary>
	/// Checks if an input value is a number
	/// </summary>
	/// <param name="val"></param>
	/// <returns></returns>
	/// <remarks></remarks>
	public static bool IsNumeric(string val)
	{
		// The integer parse is tried first, then the double parse. For example, "3.5" fails the
		// first and passes the second; text that neither accepts returns false.
		try {
			int.Parse(val);
			return true;
		} catch {
			try {
				double.Parse(val);
				return true;
			} catch {
				return false;
			}
		}
	}

	public static bool IsDate(string val)
	{
		try {
			// Parsing uses the current culture's date formats.
			DateTime.Parse(val);
			return true;
		} catch {
			return false;
		}
	}

	/// <summary>
	/// Same scan as the help lookup but reads signupurl. For example, ProviderID 2 returns the
	/// third provider's signup address in the default document.
	/// </summary>
	public static string GetServiceProviderSignupUrl(int ProviderID)
	{
		XmlDocument xSettingsFile = SettingsFile;
		XmlNodeList xProviders = xSettingsFile.DocumentElement.SelectNodes("/ripper/providers/provider");
		foreach (XmlNode xNode in xProviders) {
			try {
				int ID = int.Parse(xNode.Attributes.GetNamedItem("id").Value);
				if (ID == ProviderID)
					return xNode.Attributes.GetNamedItem("signupurl").Value;
			} catch (Exception ex) {
				System.Diagnostics.Debug.WriteLine(ex.ToString());
				return "";
			}
		}
		return "";
	}

	/// <summary>
	/// Recursion walks up through the parent folders until one exists, then creates each missing
	/// level on the way back down. For example, if app\a\b is missing and only app exists, a is
	/// created, then b.
	/// </summary>
	private static void CreatePath(string Path)
	{
		string strRemain = null;
		if (System.IO.Directory.Exists(Path)) {
			return;
		} else {
			strRemain = System.IO.Path.GetDirectoryName(Path).ToString();
			CreatePath(strRemain);
			if (System.IO.Directory.Exists(strRemain))
				System.IO.Directory.CreateDirectory(Path);
			//Create Directory
		}
	}

	/// <summary>
	/// Removes any non-digit characters from a phone number
	/// </summary>
	/// <param name="Number"></param>
	/// <returns></returns>
	/// <remarks></remarks>
	public static string PreparePhoneNumber(string Number)
	{
		char[] arrNumber = Number.ToCharArray();
		System.Text.StringBuilder stbNumber = new System.Text.StringBuilder();
		//iterate throug the entire array to remove any non-digit characters
		for (int i = 0; i <= arrNumber.Length - 1; i++) {
			// Each character is tested alone, so digits pass while "(", "-", spaces and "+" fail
			// IsNumeric and are dropped.
			string c = new string(arrNumber[i], 1);
			if (IsNumeric(c))
				stbNumber.Append(arrNumber[i]);
		}
		return stbNumber.ToString();
	}

	/// <summary>
	/// Long and troubled way to return a pretty phone number :(
	/// </summary>
	/// <param name="Number"></param>
	/// <returns></returns>
	/// <remarks></remarks>
	public static string FormattedPhoneNumber(string Number)
	{
		string strNumber = PreparePhoneNumber(Number);
		//if its an empty number or its containes empty spaces, return an empty string
		if (strNumber.Trim() == "") {
			return "";
			//otherwse, format the number
		} else {
			// The custom format fills the # placeholders from the right. For example,
			// "123-456-7890" becomes 1234567890 and then "(123) 456-7890"; any extra leading
			// digits all go into the first group.
			return string.Format("{0:(###) ###-####}", Convert.ToDouble(strNumber));
		}
	}

}
