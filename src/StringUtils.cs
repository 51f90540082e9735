public class StringUtils {

	/// <summary>
	/// Example: "chroma2" gives "Chroma2"; an empty string stays empty.
	/// </summary>
	public static string firstUpper(string text) {
		if(string.IsNullOrEmpty(text)) return text;
		return char.ToUpper(text[0]) + text.Substring(1);
	}
}
