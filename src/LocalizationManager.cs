/*
 * Holds the localization keys, the strings fetched for them and the TextMeshPro labels that show
 * them, and pushes text in the current language into those labels. Init must run first, because it
 * fetches the SmartLocalization LanguageManager instance that every other method uses. FirstStart
 * picks a language from the system language, saves its numeric code through GFM and reloads all
 * labels. ChangeLanguageTo does the same for a code chosen at runtime and then has the UI manager
 * reapply sound states. ReloadAllStrings works in two passes: it looks up each key into its string
 * field, then copies those strings into the labels.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class LocalizationManager : MonoBehaviour
{
    /// <summary>
    /// Used to save the chosen language code and, after a runtime change, to reach the UI manager.
    /// </summary>
    [Header("Manager")]
    public GameFlowManager GFM;


    /// <summary>
    /// Keys passed to LangM.GetTextValue in ReloadAllStrings. Each one fills the string field below
    /// that has the same name without the Key suffix, except NextHintInKey, which fills NextHint.
    /// Until ReloadAllStrings first runs, those string fields keep whatever the inspector gave
    /// them.
    /// </summary>
    [Header("Common key strings")]
    public string YummyModeKey;
    public string ClassicModeKey;
    public string MovingModeKey;
    public string HomeBtnKey;
    public string NextKey;
    public string OnKey;
    public string OffKey;
    public string BackKey;


    [Header("Main menu key strings")]
    public string SettingsKey;
    public string InfoKey;
    public string QuitKey;
    public string InfoTextKey;
    public string MusicKey;
    public string SoundsKey;
    public string ClassicUnlockKey;
    public string MovingUnlockKey;


    [Header("In-game key strings")]
    public string MoveKey;
    public string TargetKey;
    public string BestKey;
    public string LevelKey;
    public string RestartKey;
    public string NextHintInKey;
    public string HintKey;
    public string FasterKey;
    public string UndoKey;
    public string StartPlayingKey;
    public string PathCompleteKey;


    [Header("Game won key strings")]
    public string LevelCompleteKey;
    public string SolvedInMovesKey;
    public string LevelsKey;
    public string ReplayKey;
    public string CollectedStarsKey;
    public string _completedKey;
    public string _movesKey;


    [Header("Game lost key strings")]
    public string GameLostKey;
    public string TryAgainKey;
    public string OrUseHintKey;


    [Header("Quit game & pause game key strings")]
    public string ReallyQuitKey;
    public string GamePausedKey;
    public string ResumeKey;


    // Strings to use when setting on runtime

    // Common 
    [Header("Common strings")]
    public string YummyMode;
    public string ClassicMode;
    public string MovingMode;
    public string HomeBtn;
    public string Next;
    public string On;
    public string Off;
    public string Back;

    // Main menu
    [Header("Main menu strings")]
    public string Settings;
    public string Info;
    public string Quit;
    public string InfoText;
    public string Music;
    public string Sounds;
    public string ClassicUnlock;
    public string MovingUnlock;

    // In-game
    [Header("In-game strings")]
    public string Move;
    public string Target;
    public string Best;
    public string Level;
    public string Restart;
    public string NextHint;
    public string Hint;
    public string Faster;
    public string Undo;
    public string StartPlaying;
    public string PathComplete;

    // Game won
    [Header("Game won strings")]
    public string LevelComplete;
    public string SolvedInMoves;
    public string Levels;
    public string Replay;
    public string CollectedStars;
    public string _completed;
    public string _moves;

    // Game lost
    [Header("Game lost strings")]
    public string GameLost;
    public string TryAgain;
    public string OrUseHint;

    // Quit game & pause game
    [Header("Quit game & pause game strings")]
    public string ReallyQuit;
    public string GamePaused;
    public string Resume;


    /// <summary>
    /// Set only by Init; calling FirstStart, SetLanguageOnStart or ChangeLanguageTo before Init
    /// dereferences null.
    /// </summary>
    private SmartLocalization.LanguageManager LangM;


    // Text fields
    [Header("UI elemetns")]

    [Header("Common UI")]
    public TextMeshPro UI_YummyMode;
    public TextMeshPro UI_ClassicMode;
    public TextMeshPro UI_MovingMode;
    public TextMeshPro[] UI_YummyModeSmall;
    public TextMeshPro[] UI_ClassicModeSmall;
    public TextMeshPro[] UI_MovingModeSmall;
    public TextMeshPro[] UI_HomeBtn;
    public TextMeshPro UI_Next;
    public TextMeshPro[] UI_MusicSoundOnOff;
    public TextMeshPro UI_Back;

    [Header("Main menu UI")]
    public TextMeshPro[] UI_Settings;
    public TextMeshPro UI_Info;
    public TextMeshPro UI_Quit;
    public TextMeshPro UI_InfoText;
    public TextMeshPro UI_Music;
    public TextMeshPro UI_Sounds;
    public TextMeshPro UI_ClassicUnlock;
    public TextMeshPro UI_MovingUnlock;

    [Header("In-game UI")]
    public TextMeshPro UI_Move;
    public TextMeshPro UI_Target;
    public TextMeshPro UI_Best;
    public TextMeshPro UI_Level;
    public TextMeshPro UI_Restart;
    public TextMeshPro[] UI_Hint;
    public TextMeshPro UI_Faster;
    public TextMeshPro UI_Undo;
    public TextMeshPro UI_StartPlaying;
    public TextMeshPro UI_PathComplete;

    [Header("Game won / lost UI")]
    public TextMeshPro UI_HeaderWonLost;
    public TextMeshPro UI_SolvedInMoves;
    public TextMeshPro UI_TargetBestHint;
    public TextMeshPro[] UI_Levels;
    public TextMeshPro UI_Replay;

    [Header("Quit game & pause game UI")]
    public TextMeshPro UI_ReallyQuit;
    public TextMeshPro UI_GamePaused;
    public TextMeshPro[] UI_PausedTexts;
    public TextMeshPro UI_Resume;


    static Dictionary<string, int> gn;


    public void Init()
    {
        // Caches the LanguageManager singleton for all later calls.
        LangM = SmartLocalization.LanguageManager.Instance;
    } 

    public void FirstStart()
    {
        // The language must be chosen before the reload, so that GetTextValue returns strings in
        // the detected language.
        SetLanguageOnStart();
        ReloadAllStrings();
    }

    public void SetLanguageOnStart()
    {
        // The English name of the device language, matched against the literal names in the switch
        // below.
        string sysLang = LangM.GetSystemLanguageEnglishName();
        Debug.Log("Detected language of system: " + sysLang);

        // The saved codes must match the cases in ChangeLanguageTo.
        int numericLanguageCode = LanguageConstants.Language.english;

        // For "Unknown" nothing is changed, saved or resized; FirstStart then reloads strings in
        // whatever language LangM already has loaded.
        if (sysLang != "Unknown")
        {
            switch (sysLang)
            {
                case "English": LangM.ChangeLanguage("en"); numericLanguageCode = LanguageConstants.Language.english; break;
                case "French": LangM.ChangeLanguage("fr"); numericLanguageCode = LanguageConstants.Language.french; break;
                case "German": LangM.ChangeLanguage("de"); numericLanguageCode = LanguageConstants.Language.german; break;
                case "Italian": LangM.ChangeLanguage("it"); numericLanguageCode = LanguageConstants.Language.italian; break;
                // Both Portuguese names load the pt-BR culture and save the same portuguese code.
                case "Portuguese": LangM.ChangeLanguage("pt-BR"); numericLanguageCode = LanguageConstants.Language.portuguese; break;
                case "Portuguese (Brazil)": LangM.ChangeLanguage("pt-BR"); numericLanguageCode = LanguageConstants.Language.portuguese; break;
                case "Spanish": LangM.ChangeLanguage("es"); numericLanguageCode = LanguageConstants.Language.spanish; break;
                // Any other known name, for example Dutch, loads LangM.defaultLanguage, while
                // numericLanguageCode keeps its starting value of english, and that is the code
                // saved below.
                default: LangM.ChangeLanguage(LangM.defaultLanguage); break;
            }

            Debug.Log("Language set to " + LangM.CurrentlyLoadedCulture.englishName);
            // Runs for every recognised system language, including the default-language case, and
            // passes GFM only the numeric code.
            GFM.SaveOnlyLanguage(numericLanguageCode);

            ChangeSizesOfTextFields(numericLanguageCode);
        }
    }

    /// <summary>
    /// Takes the same codes as SetLanguageOnStart, those of LanguageConstants.Language. Any other
    /// value keeps the current language, but it is still saved and the strings are still reloaded.
    /// </summary>
    public void ChangeLanguageTo(int langID)
    {

        switch (langID)
        {
            case LanguageConstants.Language.english: LangM.ChangeLanguage("en"); break;
            case LanguageConstants.Language.german: LangM.ChangeLanguage("de"); break;
            case LanguageConstants.Language.spanish: LangM.ChangeLanguage("es"); break;
            case LanguageConstants.Language.french: LangM.ChangeLanguage("fr"); break;
            case LanguageConstants.Language.italian: LangM.ChangeLanguage("it"); break;
            case LanguageConstants.Language.portuguese: LangM.ChangeLanguage("pt-BR"); break;
        }

        GFM.SaveOnlyLanguage(langID);
        // Logged after the switch, so it shows the culture actually loaded; for an unmatched
        // langID that is still the previous one.
        Debug.Log("[*] Language set to " + LangM.CurrentlyLoadedCulture.englishName);

        // The reload after the switch is what makes every label show the new language.
        ReloadAllStrings();
        // Follows the reload, which has just written the On text into every UI_MusicSoundOnOff
        // label, whatever the actual setting is.
        GFM.UIM.ReloadSoundStates();
    }

    /// <summary>
    /// Looks up every key before touching any label, so all the string fields are filled even if a
    /// later label assignment throws.
    /// </summary>
    private void ReloadAllStrings()
    {
        YummyMode = LangM.GetTextValue(YummyModeKey);
        ClassicMode = LangM.GetTextValue(ClassicModeKey);
        MovingMode = LangM.GetTextValue(MovingModeKey);
        HomeBtn = LangM.GetTextValue(HomeBtnKey);
        Next = LangM.GetTextValue(NextKey);
        On = LangM.GetTextValue(OnKey);
        Off = LangM.GetTextValue(OffKey);
        Back = LangM.GetTextValue(BackKey);
        Settings = LangM.GetTextValue(SettingsKey);
        Info = LangM.GetTextValue(InfoKey);
        Quit = LangM.GetTextValue(QuitKey);
        InfoText = LangM.GetTextValue(InfoTextKey);
        Music = LangM.GetTextValue(MusicKey);
        Sounds = LangM.GetTextValue(SoundsKey);
        ClassicUnlock = LangM.GetTextValue(ClassicUnlockKey);
        MovingUnlock = LangM.GetTextValue(MovingUnlockKey);
        Move = LangM.GetTextValue(MoveKey);
        Target = LangM.GetTextValue(TargetKey);
        Best = LangM.GetTextValue(BestKey);
        Level = LangM.GetTextValue(LevelKey);
        Restart = LangM.GetTextValue(RestartKey);
        NextHint = LangM.GetTextValue(NextHintInKey);
        Hint = LangM.GetTextValue(HintKey);
        Faster = LangM.GetTextValue(FasterKey);
        Undo = LangM.GetTextValue(UndoKey);
        StartPlaying = LangM.GetTextValue(StartPlayingKey);
        PathComplete = LangM.GetTextValue(PathCompleteKey);
        LevelComplete = LangM.GetTextValue(LevelCompleteKey);
        SolvedInMoves = LangM.GetTextValue(SolvedInMovesKey);
        Levels = LangM.GetTextValue(LevelsKey);
        Replay = LangM.GetTextValue(ReplayKey);
        CollectedStars = LangM.GetTextValue(CollectedStarsKey);
        _completed = LangM.GetTextValue(_completedKey);
        _moves = LangM.GetTextValue(_movesKey);
        GameLost = LangM.GetTextValue(GameLostKey);
        TryAgain = LangM.GetTextValue(TryAgainKey);
        OrUseHint = LangM.GetTextValue(OrUseHintKey);
        ReallyQuit = LangM.GetTextValue(ReallyQuitKey);
        GamePaused = LangM.GetTextValue(GamePausedKey);
        Resume = LangM.GetTextValue(ResumeKey);

        Debug.Log("....");

        // Second pass: copy the fetched strings into the labels. Array fields get the same text in
        // every element, and an empty array is simply skipped. Each single label written here must
        // be assigned, or the reload stops with a NullReferenceException at that line and leaves
        // the later labels unchanged.
        UI_YummyMode.text = YummyMode;
        UI_ClassicMode.text = ClassicMode;
        UI_MovingMode.text = MovingMode;
        for (int a = 0; a < UI_YummyModeSmall.Length; a++)
        {
            UI_YummyModeSmall[a].text = YummyMode;
        }
        for (int a = 0; a < UI_ClassicModeSmall.Length; a++)
        {
            UI_ClassicModeSmall[a].text = ClassicMode;
        }
        for (int a = 0; a < UI_MovingModeSmall.Length; a++)
        {
            UI_MovingModeSmall[a].text = MovingMode;
        }
        for (int a = 0; a < UI_HomeBtn.Length; a++)
        {
            UI_HomeBtn[a].text = HomeBtn;
        }
        UI_Next.text = Next;
        for (int a = 0; a < UI_MusicSoundOnOff.Length; a++)
        {
            // Every on/off label gets the On text, regardless of the music or sound setting.
            UI_MusicSoundOnOff[a].text = On;
        }
        UI_Back.text = Back;
        for (int a = 0; a < UI_Settings.Length; a++)
        {
            UI_Settings[a].text = Settings;
        }
        UI_Info.text = Info;
        UI_Quit.text = Quit;
        UI_InfoText.text = InfoText;
        // The colon is added here, not taken from the translation, so a translated value that
        // already ends in a colon shows two.
        UI_Music.text = Music + ":";
        UI_Sounds.text = Sounds + ":";
        UI_ClassicUnlock.text = ClassicUnlock;
        UI_MovingUnlock.text = MovingUnlock;
        UI_Move.text = Move;
        UI_Target.text = Target;
        UI_Best.text = Best;
        UI_Level.text = Level;
        UI_Restart.text = Restart;
        for (int a = 0; a < UI_Hint.Length; a++)
        {
            UI_Hint[a].text = Hint;
        }
        UI_Faster.text = Faster;
        UI_Undo.text = Undo;
        UI_StartPlaying.text = StartPlaying;
        UI_PathComplete.text = PathComplete;
        // The shared won/lost header is set to the level-complete text.
        UI_HeaderWonLost.text = LevelComplete;
        UI_SolvedInMoves.text = SolvedInMoves;
        for (int a = 0; a < UI_Levels.Length; a++)
        {
            UI_Levels[a].text = Levels;
        }
        UI_Replay.text = Replay;
        UI_ReallyQuit.text = ReallyQuit;
        UI_GamePaused.text = GamePaused;
        UI_Resume.text = Resume;

        Debug.Log("Text fields reloaded.");
    }

    private void ChangeSizesOfTextFields(int langID)
    {
        switch (langID)
        {
            case LanguageConstants.Language.english: break;
            case LanguageConstants.Language.german: break;
            case LanguageConstants.Language.spanish: break;
            case LanguageConstants.Language.french: break;
            case LanguageConstants.Language.italian: break;
            case LanguageConstants.Language.portuguese: break;
        }
    }
}
