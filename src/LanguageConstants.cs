/// <summary>
/// The language codes that LocalizationManager.ChangeLanguageTo takes and GameFlowManager saves.
/// </summary>
public static class LanguageConstants
{
    public static class Language
    {
        public const int english = 1;
        public const int german = 2;
        public const int spanish = 3;
        public const int french = 4;
        public const int italian = 5;
        public const int portuguese = 6;
    }
}
