/*
 * Per-user preferences kept through Microsoft.VisualBasic's Interaction settings store.
 * SettingsDisplayed and UploadProvider share one migration pattern: read the current application
 * name first, and if it is empty, copy a value from one of two older application names into it and
 * delete the older keys. Later reads then find the current key and skip migration. The phone
 * number and pwd values live under a separate application name and section with no migration.
 */
using System;
using Microsoft.VisualBasic;

public class UserSettings
{

	/// <summary>
	/// The stored text must be "True" or "False" in any letter case, because Boolean.Parse throws a
	/// FormatException on anything else.
	/// </summary>
	public static bool SettingsDisplayed {
		get {
			bool bolReturnValue = false;

            // The key name SetingsDisplayed is used exactly as spelled in every read, write and
            // delete, so all of them must keep that spelling to see the same value.
            if (Interaction.GetSetting("Ringtone Ripper", "Settings", "SetingsDisplayed", "") == "")
            {
                if (Interaction.GetSetting("Mobile Sound Labs", "Settings", "SetingsDisplayed", "") == "")
                {
                    if (Interaction.GetSetting("Planet Ringtone", "Settings", "SetingsDisplayed", "") == "")
                    {
                        // When no value exists anywhere, False is stored under the current name,
                        // so later reads go straight to the final branch.
                        Interaction.SaveSetting("Ringtone Ripper", "Settings", "SetingsDisplayed", false.ToString());
                        return false;
                    }
                    else
                    {
                        bolReturnValue = System.Boolean.Parse(Interaction.GetSetting("Planet Ringtone", "Settings", "SetingsDisplayed", ""));
                        Interaction.SaveSetting("Ringtone Ripper", "Settings", "SetingsDisplayed", bolReturnValue.ToString());
                        Interaction.DeleteSetting("Planet Ringtone", "Settings", "SetingsDisplayed");
                        return bolReturnValue;
                    }
                }
                else
                {
                    bolReturnValue = System.Boolean.Parse(Interaction.GetSetting("Mobile Sound Labs", "Settings", "SetingsDisplayed", ""));
                    Interaction.SaveSetting("Ringtone Ripper", "Settings", "SetingsDisplayed", bolReturnValue.ToString());
                    // The check keeps DeleteSetting from being called on an older key that holds
                    // no value.
                    if (Interaction.GetSetting("Planet Ringtone", "Settings", "SetingsDisplayed", "") != "")
                        Interaction.DeleteSetting("Planet Ringtone", "Settings", "SetingsDisplayed");
                    Interaction.DeleteSetting("Mobile Sound Labs", "Settings", "SetingsDisplayed");
                    return bolReturnValue;
                }
			} else {
				return System.Boolean.Parse(Interaction.GetSetting("Ringtone Ripper", "Settings", "SetingsDisplayed", "false"));
			}
		}
		set { Interaction.SaveSetting("Ringtone Ripper", "Settings", "SetingsDisplayed", value.ToString()); }
	}

	/// <summary>
	/// Both branches return the stored text, so a missing value yields an empty string.
	/// </summary>
	public static string CellPhoneNumber {
		get {
			if (Interaction.GetSetting("Solrobex", "Tools", "mobilenumber", "") == "") {
				return "";
			} else {
				return Interaction.GetSetting("Solrobex", "Tools", "mobilenumber", "");
			}
		}
		set { Interaction.SaveSetting("Solrobex", "Tools", "mobilenumber", value); }
	}

	public static string pwd {
		get {
			if (Interaction.GetSetting("Solrobex", "Tools", "password", "") == "") {
				return "";
			} else {
				return Interaction.GetSetting("Solrobex", "Tools", "password", "");
			}
		}
		set { Interaction.SaveSetting("Solrobex", "Tools", "password", value); }
	}

	/// <summary>
	/// When nothing is stored anywhere, 3 is saved under the current name and returned. A stored
	/// value that is not an integer makes int.Parse throw.
	/// </summary>
	public static int UploadProvider {
		get {
            int iReturnValue = 0;
            if (Interaction.GetSetting("Ringtone Ripper", "Settings", "UploadProvider", "") == "")
            {
                if (Interaction.GetSetting("Mobile Sound Labs", "Settings", "UploadProvider", "") == "")
                {
                    if (Interaction.GetSetting("Planet Ringtone", "Settings", "UploadProvider", "") == "")
                    {
                        iReturnValue = 3;
                        Interaction.SaveSetting("Ringtone Ripper", "Settings", "UploadProvider", iReturnValue.ToString());
                        return iReturnValue;
                    }
                    else
                    {
                        iReturnValue = int.Parse(Interaction.GetSetting("Planet Ringtone", "Settings", "UploadProvider", ""));
                        Interaction.SaveSetting("Ringtone Ripper", "Settings", "UploadProvider", iReturnValue.ToString());
                        Interaction.DeleteSetting("Planet Ringtone", "Settings", "UploadProvider");
                        return iReturnValue;
                    }
                }
                else
                {
                    iReturnValue = int.Parse(Interaction.GetSetting("Mobile Sound Labs", "Settings", "UploadProvider", ""));
                    // Assigning the property runs the setter and stores the value under the
                    // current name. The next statement's read then goes through the getter, which
                    // now finds it there and returns it parsed.
                    UploadProvider = int.Parse(Interaction.GetSetting("Mobile Sound Labs", "Settings", "UploadProvider", ""));
                    Interaction.SaveSetting("Ringtone Ripper", "Settings", "UploadProvider", UploadProvider.ToString());
                    if (Interaction.GetSetting("Planet Ringtone", "Settings", "UploadProvider", "") != "")
                        Interaction.DeleteSetting("Planet Ringtone", "Settings", "UploadProvider");
                    Interaction.DeleteSetting("Mobile Sound Labs", "Settings", "UploadProvider");
                    return iReturnValue;
                }
            }
            else
            {
                return int.Parse(Interaction.GetSetting("Ringtone Ripper", "Settings", "UploadProvider", 3.ToString()));
            }
        }
		set { Interaction.SaveSetting("Ringtone Ripper", "Settings", "UploadProvider", value.ToString()); }
	}
}
