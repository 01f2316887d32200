/*
 * Builds the victory screen from PlayerPrefs values: volume, language index, a monster sprite
 * index and the point total. ParticleClone spawns a firework every 0.1 seconds by restarting
 * itself and loads the Menu scene once about 7 seconds have been counted.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinScript : MonoBehaviour
{
    public GameObject particle;
    public AudioSource winAudio;
    [SerializeField] private Text victoryText;
    public LanguageDictionary dictionary;
    [SerializeField] private Text pointsText;
    [SerializeField] private Sprite[] monsters;
    [SerializeField] private Image monsterImg;

    float seconds = 0;

    void Start()
    {
        StartCoroutine(ParticleClone());
        winAudio.volume = PlayerPrefs.GetFloat("Volume");
        victoryText.text = dictionary.victory[PlayerPrefs.GetInt("Language")];

        monsterImg.sprite = monsters[PlayerPrefs.GetInt("Monster")];

        var points = PlayerPrefs.GetInt("Points").ToString();
        if(points.Length > 3)
        {
            // A space goes before the last three digits, e.g. 12500 becomes 12 500; only one space
            // is added, so 1234567 becomes 1234 567.
            points = points.Insert(points.Length - 3, " ");
        }

        pointsText.text = points;
    }

    // спавн фейерверков каждые 0,1 секунд в течении 7 секунд
    System.Collections.IEnumerator ParticleClone()
    {
        yield return new WaitForSeconds(0.1f);
        // seconds sums the 0.1 waits, so it counts steps of the loop rather than measuring real
        // time.
        seconds += 0.1f;
        // Random.Range with ints excludes the upper bound, so x runs from -10.0 to 9.9 in steps of
        // 0.1.
        Instantiate(particle, new Vector3(Random.Range(-100, 100) / 10f, 5.5f, 0), Quaternion.identity);

        if (seconds >= 7)
        {
            Application.LoadLevel("Menu");
        }

        StartCoroutine(ParticleClone());
    }
}
