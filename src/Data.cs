/// <summary>
/// The level sections in page order. Each is a text key of LanguageManagement and the start of its
/// levels' scene names: slot N of category C is the scene "&lt;C&gt;&lt;N&gt;".
/// </summary>
public class Data
{
    public static string[] LevelCategories = { "Basic", "Speed", "Skill", "Portal" };
}
