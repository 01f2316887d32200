/*
 * Owns the pause and settings panel and stores volume, sensitivity and language in PlayerPrefs.
 * Start seeds missing keys from the sliders' scene values, then copies the stored values back into
 * the sliders and, when assigned, into GlobalVariables; the UI callbacks keep both in step
 * afterwards. Escape toggles between OnSettingsOpen and OnSettingsClose, which freeze time with
 * Time.timeScale 0 and mirror isPaused into GlobalVariables, where PlayerCamera reads it to free
 * the cursor.
 */
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    public LanguageDictionary dictionary;
    public bool isPaused;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private GlobalVariables globalVariables;
    [SerializeField] private GameObject settingsObj;
    [SerializeField] private Slider volume;
    [SerializeField] private Slider sensitivity;
    [SerializeField] private Text volumeText;
    [SerializeField] private Text sensitivityText;
    [SerializeField] private Text languageText;
    [SerializeField] private Text backToMenuText;
    [SerializeField] private Text quitGameText;
    [SerializeField] private Dropdown languageDropdown;

    private int language;

    private void Start()
    {
        // Time.timeScale is global, so this clears a pause carried over from another scene.
        Time.timeScale = 1;
        // Language defaults to index 0 on the first run; the stored index selects the row in every
        // dictionary array.
        if (!PlayerPrefs.HasKey("Language"))
            PlayerPrefs.SetInt("Language", 0);
        language = PlayerPrefs.GetInt("Language");
        if(languageDropdown != null)
            languageDropdown.value = language;
        // если это первый запуск, настроить значения по умолчанию
        if (!PlayerPrefs.HasKey("Volume"))
            PlayerPrefs.SetFloat("Volume", volume.value);
        if (!PlayerPrefs.HasKey("Sensitivity"))
            PlayerPrefs.SetFloat("Sensitivity", sensitivity.value);
        // установить значения слайдеров
        sensitivity.value = PlayerPrefs.GetFloat("Sensitivity");
        volume.value = PlayerPrefs.GetFloat("Volume");
        if (globalVariables != null)
            globalVariables.volume = PlayerPrefs.GetFloat("Volume");
        if (globalVariables != null)
            globalVariables.sensitivity = PlayerPrefs.GetFloat("Sensitivity");
    }

    // если игрок нажмет Esc, игра встанет на паузу
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(isPaused)
            {
                OnSettingsClose();
            }
            else
            {
                OnSettingsOpen();
            }
        }
    }

    //  функция открытия панели настроек
    public void OnSettingsOpen()
    {
        // Calling this while paused closes the panel instead, so one button can toggle it.
        if(isPaused)
        {
            OnSettingsClose();
        }
        else
        {
            if (globalVariables != null)
                audioSource.Pause();

            settingsObj.SetActive(true);

            if (globalVariables != null)
                globalVariables.isPaused = true;

            isPaused = true;
            // A time scale of 0 stops FixedUpdate and Time.deltaTime-driven motion, while Update
            // keeps running so Escape still works.
            Time.timeScale = 0;
        }
    }

    // функция закрытия панели настроек
    public void OnSettingsClose()
    {
        Time.timeScale = 1;
        if (globalVariables != null)
            audioSource.Play();

        settingsObj.SetActive(false);

        if (globalVariables != null)
            globalVariables.isPaused = false;

        isPaused = false;
    }

    public void OnMenuLanguageChanged()
    {
        // The dropdown index is used directly as the index into the dictionary arrays, so its
        // option order must match them.
        language = languageDropdown.value;

        PlayerPrefs.SetInt("Language", language);

        volumeText.text = dictionary.volume[language];
        sensitivityText.text = dictionary.sensitivity[language];
        languageText.text = dictionary.language[language];
        quitGameText.text = dictionary.quitGame[language];
        backToMenuText.text = dictionary.backToMenu[language];
    }

    public void OnVolumeChanged()
    {
        if (globalVariables != null)
            globalVariables.volume = volume.value;

        PlayerPrefs.SetFloat("Volume", volume.value);
        if(audioSource != null)
        {
            // Without GlobalVariables the slider value is divided by 10, e.g. 5 gives volume 0.5;
            // with it the raw value is used.
            if(globalVariables == null)
                audioSource.volume = volume.value / 10;
            if (globalVariables != null)
                audioSource.volume = volume.value;
        }
    }

    public void OnSensitivityChanged()
    {
        if (globalVariables != null)
            globalVariables.sensitivity = sensitivity.value;

        // PlayerCamera picks up the new sensitivity from GlobalVariables on its next Update.
        PlayerPrefs.SetFloat("Sensitivity", sensitivity.value);
    }

    public void BackToMenu()
    {
        // Unpauses before loading, because the time scale is not reset by a scene change.
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
