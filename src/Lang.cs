using System.Globalization;

public static class Lang {
	public static bool IsSimplifiedChinese() {
		string name = CultureInfo.CurrentUICulture.Name;
		// Covers China, Singapore and any zh-Hans name; zh-TW and zh-Hant give false.
		return name == "zh-CN" || name == "zh-SG" || name.StartsWith("zh-Hans");
	}
}
