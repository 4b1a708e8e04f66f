/// <summary>
/// Exposes one static read-only string, KEY_WORD, without needing instances.
/// </summary>
internal class ClassListImporterUtil {
	public static readonly string KEY_WORD = "メッセージ";	// 必ずシート名をKEY_WORDから始める
}
