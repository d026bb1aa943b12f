/*
 * Loading screen. It waits until the animator leaves the named state, then shows the bar and loads
 * the target scene asynchronously with activation held back. The bar eases toward the load
 * progress, and the bar's done callback lets the scene activate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loader : MonoBehaviour
{
    public GameObject progressBarHolder;
    public Scenes sceneToLoad = Scenes.Game;

    public ProgressBar progressBar;
    private AsyncOperation asyncOperation;
    private float progressValue;
    private float timer;
    public string animName = "owl_full_4";
    public Animator animator;

    void Awake()
    {
        progressBar.Update();
        progressBar.Value = progressValue;
        progressBarHolder.gameObject.SetActive(false);
    }

    private void ShowLoader()
    {
        progressBarHolder.gameObject.SetActive(true);
        progressBar.Value = progressValue;
        progressBar.OnChange(new ProgressBar.ValueChange(OnProgressBarChange));
        progressBar.OnDone(new ProgressBar.ProgressDone(OnProgressBarDone));
        StartCoroutine(LoadMap());
    }

    private void OnProgressBarChange(float val)
    {

    }

    private void OnProgressBarDone()
    {
        // Releases the held activation so the loaded scene switches in.
        asyncOperation.allowSceneActivation = true;
    }

    public IEnumerator LoadMap()
    {
        //Begin to load the Scene you specify
        yield return null;
        asyncOperation = SceneManager.LoadSceneAsync((int)sceneToLoad);
        asyncOperation.allowSceneActivation = false;
        while (!asyncOperation.isDone)
        {
            // With activation held back, Unity's load progress stops at 0.9, so it is rescaled to
            // 0..1. For example, 0.45 shows as half.
            float progress = Mathf.Clamp01(asyncOperation.progress / 0.9f);
            progressValue = progress;
            // The timer restarts while loading is still under way. When loading ends it grows, and
            // the Lerp in Update ends at the final value once it reaches 1.
            if (asyncOperation.progress < 0.9f)
                timer = 0;

            if (asyncOperation.progress >= 0.9f)
                progressValue = 1f;

            yield return null;
        }
    }

    public void Update()
    {
        if (animator != null)
        {
            // Starts loading once, the first frame the animator is out of animName while the bar
            // is hidden.
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animName) && !progressBarHolder.gameObject.active)
            {
                ShowLoader();
            }
        }
        if (asyncOperation != null)
        {
            timer += Time.deltaTime;
            progressBar.Value = Mathf.Lerp(progressBar.Value, progressValue, timer);
        }
    }
}
