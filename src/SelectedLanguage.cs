/// <summary>
/// Language choices; NOTSELECTED comes first, so it is the enum's default value.
/// </summary>
public enum SelectedLanguage { NOTSELECTED, ENGLISH, SPANISH, CHINESE, KOREAN }
