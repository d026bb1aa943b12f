/*
 * Game-over popup that grows from scale 0 to 1 and spins a light while a gift was won. It shows
 * the run's coins, score and best score, read from the controller. Back and Retry set the
 * controller's exit flags, and the controller then fades out and loads a scene.
 */
using UnityEngine;
using CalneNor;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class JumperGameOverV2 : MonoBehaviour
{
    float scale;
    float velocity;
    public Text textCoins, textScore, textBestScore;
    public float smoothTime = 0.2f;
    public Transform purpleLight;
    public float purpleLightSpeed;
    public GameObject giftGO;

    void Awake()
    {
        // The scale field starts at 0, so the popup begins invisible.
        transform.localScale = Vector3.one * scale;
    }

    void Start()
    {
        textCoins.text = JumperControllerV2.instance.coinsCollected.ToString();
        int gameScore = JumperControllerV2.instance.gridTotalIndex - 7;
        textScore.text = gameScore.ToString();

        textBestScore.text = "Best: " + Mathf.Max(gameScore, SavedData.GetInt("JumperHighscoreV2", 0));

        giftGO.SetActive(JumperControllerV2.instance.giftCollected);
        purpleLight.gameObject.SetActive(JumperControllerV2.instance.giftCollected);

        // The best score text already counts a new record that this saves.
        if (gameScore > SavedData.GetInt("JumperHighscoreV2", 0))
        {
            SavedData.SetInt("JumperHighscoreV2", gameScore);
        }
    }

    void Update()
    {
        purpleLight.eulerAngles = new Vector3(0f, 0f, purpleLight.eulerAngles.z + Time.deltaTime * purpleLightSpeed);

        // Damps scale toward 1 each frame.
        scale = Mathf.SmoothDamp(scale, 1f, ref velocity, smoothTime);
        transform.localScale = Vector3.one * scale;
    }

    public void Back()
    {
        JumperControllerV2.instance.goBack = true;
        Destroy(gameObject);
    }

    public void Retry()
    {
        JumperControllerV2.instance.retry = true;
        Destroy(gameObject);
    }
}
