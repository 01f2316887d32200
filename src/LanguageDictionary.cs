/*
 * Holds the game's fixed UI strings as public two-element arrays. Index 0 is the English text and
 * index 1 the Russian text. Callers pick the entry with the integer stored under the "Language"
 * PlayerPrefs key, as MenuManager does, so that value must be 0 or 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class LanguageDictionary : MonoBehaviour
{
    /// <summary>
    /// Each array must keep exactly two entries in the same order, or an index of 1 will fail or
    /// show the wrong language.
    /// </summary>
    public string[] monster = { "MONSTER", "МОНСТР" };
    /// <summary>
    /// monster1, monster2 and monster3 are picked by MenuManager for monster indices 0, 1 and 2.
    /// </summary>
    public string[] monster1 = { "MONSTER ZOMBIE", "МОНСТР ЗОМБИ" };
    public string[] monster2 = { "MONSTER GHOST", "МОНСТР ПРИВЕДЕНИЕ" };
    public string[] monster3 = { "MONSTER DEATH", "МОНСТР СМЕРТЬ" };
    public string[] play = { "PLAY", "ИГРАТЬ" };
    public string[] take = { "CLICK TO TAKE", "НАЖМИТЕ, ЧТОБЫ ВЗЯТЬ" };
    public string[] turnOn = { "CLICK TO TURN ON", "НАЖМИТЕ, ЧТОБЫ ВКЛЮЧИТЬ" };
    public string[] open = { "CLICK TO OPEN", "НАЖМИТЕ, ЧТОБЫ ОТКРЫТЬ" };
    public string[] close = { "CLICK TO CLOSE", "НАЖМИТЕ, ЧТОБЫ ЗАКРЫТЬ" };
    public string[] hide = { "CLICK TO HIDE", "НАЖМИТЕ, ЧТОБЫ СПРЯТАТЬСЯ" };
    public string[] fear = { "FEAR", "СТРАХ" };
    public string[] volume = { "VOLUME", "ГРОМКОСТЬ" };
    public string[] sensitivity = { "SENSITIVITY", "ЧУВСТВИТЕЛЬНОСТЬ" };
    public string[] language = { "LANGUAGE", "ЯЗЫК" };
    public string[] backToMenu = { "BACK TO MENU", "ВЕРНУТЬСЯ В МЕНЮ" };
    /// <summary>
    /// The English text matches backToMenu, but the Russian text differs, so the two fields are not
    /// interchangeable.
    /// </summary>
    public string[] goToMenu = { "BACK TO MENU", "ВЫЙТИ В МЕНЮ" };
    public string[] backToGame = { "BACK TO GAME", "ВЕРНУТЬСЯ К ИГРЕ" };
    public string[] quitGame = { "QUIT GAME", "ВЫЙТИ ИЗ ИГРЫ" };
    public string[] victory = { "VICTORY", "ПОБЕДА" };
    public string[] gameOver = { "GAME OVER", "ИГРА ОКОНЧЕНА" };
    public string[] record = { "RECORD", "РЕКОРД" };
    public string[] records = { "RECORDS", "РЕКОРДЫ" };
    public string[] newRecord = { "NEW RECORD", "НОВЫЙ РЕКОРД" };
    public string[] easy = { "EASY", "ЛЕГКО" };
    public string[] normal = { "NORMAL", "НОРМАЛЬНО" };
    public string[] hard = { "HARD", "СЛОЖНО" };
    public string[] hardcore = { "HARDCORE", "ХАРДКОР" };
}
