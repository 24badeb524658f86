/*
 * Reads and writes a registration code in the per-user settings store of Microsoft.VisualBasic's
 * Interaction class. A value found under either of two older application names is moved to the
 * current name the first time the code is read.
 */
using Microsoft.VisualBasic;

public class Registration
{
	public static string RegistrationCode {
		get {
            // The lookup order is the current name, then the second older name, then the first.
            // When all three are empty, an empty code is saved under the current name and
            // returned.
            if (Interaction.GetSetting("Ringtone Ripper", "Registration", "Registration Code", "") == "")
            {
                if (Interaction.GetSetting("Mobile Sound Labs", "Registration", "Registration Code", "") == "")
                {
                    if (Interaction.GetSetting("Planet Ringtone", "Registration", "Registration Code", "") == "")
                    {
                        string strResult = "";
                        Interaction.SaveSetting("Ringtone Ripper", "Registration", "Registration Code", strResult);
                        return strResult;
                    }
                    else
                    {
                        // Assigning the property runs the setter, so the migrated code is written
                        // under the current name before the older entry is deleted.
                        RegistrationCode = Interaction.GetSetting("Planet Ringtone", "Registration", "Registration Code", "");
                        Interaction.SaveSetting("Ringtone Ripper", "Registration", "Registration Code", RegistrationCode);
                        Interaction.DeleteSetting("Planet Ringtone", "Registration", "Registration Code");
                        return "";
                    }
                }
                else
                {
                    RegistrationCode = Interaction.GetSetting("Mobile Sound Labs", "Registration", "Registration Code", "");
                    Interaction.SaveSetting("Ringtone Ripper", "Registration", "Registration Code", RegistrationCode);
                    Interaction.DeleteSetting("Planet Ringtone", "Registration", "Registration Code");
                    Interaction.DeleteSetting("Mobile Sound Labs", "Registration", "Registration Code");
                    return RegistrationCode;
                }
            }
            else
            {
                return Interaction.GetSetting("Ringtone Ripper", "Registration", "Registration Code", "");
            }
        }
        set
        {
            // Both the Settings and Registration sections receive the value, but the getter reads
            // only Registration.
            Interaction.SaveSetting("Ringtone Ripper", "Settings", "Registration Code", value);
            Interaction.SaveSetting("Ringtone Ripper", "Registration", "Registration Code", value);
        }
	}
}
