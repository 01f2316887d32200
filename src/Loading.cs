/*
 * Starts an asynchronous load of the scene numbered sceneId as soon as this object starts. Each
 * frame until the load finishes, it shows the progress in a fill image and as a percentage label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public int sceneId;

    [SerializeField]
    private Image progressCircle;

    [SerializeField]
    private Text progressText;

    private void Start()
    {
        StartCoroutine(AsyncLoad());
    }

    private IEnumerator AsyncLoad()
    {
        AsyncOperation locationLoad = SceneManager.LoadSceneAsync(sceneId);

        while (!locationLoad.isDone)
        {
            // Unity reports load progress only up to 0.9 before scene activation, so dividing by
            // 0.9 scales it to the range 0 to 1. For example, 0.45 becomes 0.5, which shows as
            // "50%" because the {0:0} format rounds to a whole number.
            float progressValue = locationLoad.progress / 0.9f;
            progressCircle.fillAmount = progressValue;
            progressText.text = string.Format("{0:0}%", progressValue * 100f);
            yield return null;
        }
    }
}
