/// <summary>
/// Weapon categories shown in the inspector.
/// </summary>
public class WeaponUtils {

	/// <summary>
	/// Example: "AK-47" gives "Rifle", "★ Karambit" gives "Knife"; an unknown name gives "Weapon".
	/// </summary>
	public static string getWeaponType(string weapon) {
		// The ★ and ™ marks and outer spaces are stripped first, so "★ Karambit" matches the plain
		// "Karambit" case; the match itself is exact and case-sensitive.
		switch(weapon.Replace("★", string.Empty).Replace("™", string.Empty).Trim()) {
			case "Glock-18": case "P2000": case "USP-S": case "P250": case "Five-SeveN": case "Tec-9":
			case "CZ75-Auto": case "Desert Eagle": case "Dual Berettas": case "R8 Revolver":
				return "Pistol";
			case "AK-47": case "M4A4": case "M4A1-S": case "FAMAS": case "Galil AR": case "AUG": case "SG 553":
				return "Rifle";
			case "AWP": case "SSG 08": case "SCAR-20": case "G3SG1":
				return "Sniper Rifle";
			case "MP7": case "MP9": case "MAC-10": case "UMP-45": case "P90": case "PP-Bizon":
				return "SMG";
			case "Nova": case "XM1014": case "MAG-7": case "Sawed-Off":
				return "Shotgun";
			case "M249": case "Negev":
				return "Machinegun";
			// These ten knife names are the same ones the knife sets are built from when the scene
			// is set up.
			case "Bayonet": case "Flip Knife": case "Gut Knife": case "Karambit": case "M9 Bayonet":
			case "Huntsman Knife": case "Butterfly Knife": case "Falchion Knife": case "Shadow Daggers":
			case "Bowie Knife":
				return "Knife";
			// Any name outside these lists, including one with a different spelling or letter
			// case, gives "Weapon".
			default:
				return "Weapon";
		}
	}
}
