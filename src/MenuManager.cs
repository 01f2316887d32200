/*
 * Runs the main menu. Start seeds missing PlayerPrefs keys and raises the stored world records to
 * at least the local ones. It then shows the saved monster choice and starts GetData, which sends
 * the three local records to recordsUrl and stores the world records it gets back. Update redraws
 * every label from PlayerPrefs each frame, so a Language value changed elsewhere appears at once.
 * NextMonster and BackMonster cycle the choice and save it under "Monster". Play saves the choice
 * and loads the scene named "Loading". All three are ignored while settingsManager reports a
 * pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class MenuManager : MonoBehaviour
{
    [SerializeField]
    private SettingsManager settingsManager;

    [SerializeField]
    private Sprite[] monsters;

    [SerializeField]
    private Color[] difficultyColors;

    [SerializeField]
    private Image monsterImg;

    [SerializeField]
    private Text monsterTxt;

    [SerializeField]
    private Text playTxt;

    [SerializeField]
    private Text myRecordTxt;

    [SerializeField]
    private Text worldRecordTxt;

    [SerializeField]
    private Text recordTxt;

    [SerializeField]
    private Text difficultyTxt;

    [SerializeField]
    private Image difficultyImg;

    [SerializeField]
    private LanguageDictionary dictionary;

    [SerializeField]
    private string recordsUrl = "https://script.google.com/macros/s/YOUR_SCRIPT_ID/exec";

    private int language;

    private int monsterI;

    private void Start()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        // Only WorldRecord1 is checked as the marker for first launch. A value of -1 means no
        // world record is known yet, and Update shows it as " -".
        if (!PlayerPrefs.HasKey("WorldRecord1"))
        {
            PlayerPrefs.SetInt("WorldRecord0", -1);
            PlayerPrefs.SetInt("WorldRecord1", -1);
            PlayerPrefs.SetInt("WorldRecord2", -1);
        }

        if (!PlayerPrefs.HasKey("Language"))
        {
            PlayerPrefs.SetInt("Language", 0);
        }

        language = PlayerPrefs.GetInt("Language");

        if (!PlayerPrefs.HasKey("Monster"))
        {
            PlayerPrefs.SetInt("Monster", 0);
        }

        monsterI = PlayerPrefs.GetInt("Monster");

        // A local best above the stored world record replaces it. This way the menu shows at least
        // the player's own score until the server answer overwrites these keys.
        if (PlayerPrefs.GetInt("RecordPoints0") > PlayerPrefs.GetInt("WorldRecord0"))
        {
            PlayerPrefs.SetInt("WorldRecord0", PlayerPrefs.GetInt("RecordPoints0"));
        }
        if (PlayerPrefs.GetInt("RecordPoints1") > PlayerPrefs.GetInt("WorldRecord1"))
        {
            PlayerPrefs.SetInt("WorldRecord1", PlayerPrefs.GetInt("RecordPoints1"));
        }
        if (PlayerPrefs.GetInt("RecordPoints2") > PlayerPrefs.GetInt("WorldRecord2"))
        {
            PlayerPrefs.SetInt("WorldRecord2", PlayerPrefs.GetInt("RecordPoints2"));
        }

        // An index outside 0 to 2 leaves the label unchanged. The monsters[monsterI] lookup below
        // still needs the index to be valid.
        if(monsterI == 0)
        {
            monsterTxt.text = dictionary.monster1[language];
        }
        else if (monsterI == 1)
        {
            monsterTxt.text = dictionary.monster2[language];
        }
        else if (monsterI == 2)
        {
            monsterTxt.text = dictionary.monster3[language];
        }

        monsterImg.sprite = monsters[monsterI];
        playTxt.text = dictionary.play[language];
        StartCoroutine(GetData());
    }

    private void Update()
    {
        // Language is read again every frame, so the label text follows any change to the setting
        // without reloading the menu.
        language = PlayerPrefs.GetInt("Language");

        if (monsterI == 0)
        {
            monsterTxt.text = dictionary.monster1[language];
        }
        else if (monsterI == 1)
        {
            monsterTxt.text = dictionary.monster2[language];
        }
        else if (monsterI == 2)
        {
            monsterTxt.text = dictionary.monster3[language];
        }

        playTxt.text = dictionary.play[language];
        myRecordTxt.text = PlayerPrefs.GetInt("RecordPoints" + monsterI.ToString()).ToString();
        recordTxt.text = dictionary.records[language];
        // -1 is the marker for "no world record" seeded in Start.
        if (PlayerPrefs.GetInt("WorldRecord" + monsterI.ToString()) == -1)
        {
            worldRecordTxt.text = " -";
        }
        else
        {
            worldRecordTxt.text = PlayerPrefs.GetInt("WorldRecord" + monsterI.ToString()).ToString();
        }

        // difficultyColors is indexed with the same monster index, so it needs at least as many
        // entries as monsters.
        difficultyImg.color = difficultyColors[monsterI];

        if (monsterI == 0)
        {
            difficultyTxt.text = dictionary.easy[language];
        }
        if (monsterI == 1)
        {
            difficultyTxt.text = dictionary.normal[language];
        }
        if (monsterI == 2)
        {
            difficultyTxt.text = dictionary.hard[language];
        }
    }

    public void NextMonster()
    {
        if (settingsManager.isPaused)
        {
            return;
        }
        monsterI++;
        // The modulo wraps the index around. With 3 sprites, index 2 becomes 3 and then 0.
        monsterI = monsterI % monsters.Length;
        monsterImg.sprite = monsters[monsterI];
        PlayerPrefs.SetInt("Monster", monsterI);
    }

    public void BackMonster()
    {
        if (settingsManager.isPaused)
        {
            return;
        }

        // Adding Length - 1 and then taking the modulo steps back by one without going negative.
        // With 3 sprites, index 0 becomes 2, and 2 % 3 is 2.
        monsterI += monsters.Length - 1;
        monsterI = monsterI % monsters.Length;
        monsterImg.sprite = monsters[monsterI];
        PlayerPrefs.SetInt("Monster", monsterI);
    }

    public void Play()
    {
        if (settingsManager.isPaused)
        {
            return;
        }
        PlayerPrefs.SetInt("Monster", monsterI);
        // Loads the scene by its name, "Loading", rather than by build index.
        Application.LoadLevel("Loading");
    }

    /// <summary>
    /// Sends the saved world number and the three local records as the query parameters number,
    /// monster1, monster2 and monster3. After a good answer, it stores the returned world number
    /// and the three world records.
    /// </summary>
    IEnumerator GetData()
    {
        string answer = "";
        string world = PlayerPrefs.GetInt("WorldNumber").ToString();
        string record0 = PlayerPrefs.GetInt("RecordPoints0").ToString();
        string record1 = PlayerPrefs.GetInt("RecordPoints1").ToString();
        string record2 = PlayerPrefs.GetInt("RecordPoints2").ToString();
        string url = recordsUrl + "?number=" + world + "&monster1=" + record0 + "&monster2=" + record1 + "&monster3=" + record2;
        UnityWebRequest www = UnityWebRequest.Get(url);
        yield return www.SendWebRequest();
        // A body of exactly "0" counts as a failure just like a network or HTTP error, so nothing
        // is stored.
        if (www.isNetworkError || www.isHttpError || www.downloadHandler.text == "0")
        {
            Debug.Log(www.error);
        }
        else
        {
            answer = www.downloadHandler.text;
            print(answer);
            PlayerPrefs.SetInt("WorldNumber", GetParam(answer, "n"));
            // The server names record1, record2 and record3 map onto the keys WorldRecord0,
            // WorldRecord1 and WorldRecord2. A name missing from the answer stores 0.
            PlayerPrefs.SetInt("WorldRecord0", GetParam(answer, "record1"));
            PlayerPrefs.SetInt("WorldRecord1", GetParam(answer, "record2"));
            PlayerPrefs.SetInt("WorldRecord2", GetParam(answer, "record3"));
        }
    }

    //поиск параметра "par" в ответе пользователю "answer"
    int GetParam(string answer, string par)
    {
        // Expects entries of the form "name = value;". For example, with the answer "n = 5;record1
        // = 300;" and par "record1", the search finds "record1 = ", moves past it, stops at the
        // next ";" and parses "300" to 300.
        par += " = ";
        int start = answer.IndexOf(par);
        if (start < 0)
        {
            return 0;
        }//нет такого параметра
        start += par.Length;
        int end = answer.IndexOf(";", start);
        if (end < 0)
        {
            return 0;
        }//ошибка при передаче параметра
        return int.Parse(answer.Substring(start, end - start));
    }
}
