/*
 * Shows a loading screen with a random tip and a fill bar. Enabling resets the bar, stops
 * background and voice audio, and sends step 2; disabling sends step 3. A caller runs one of the
 * coroutines (by scene index, by scene name, or a timed fill with no scene load). Each one hides
 * the panel at the end, which sends step 3.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadPanel : MonoBehaviour
{
    public Text TipText;
    [TextArea(1, 2)]
    public string[] TipStrings;

    public Image progaressIma;

    void OnEnable()
    {
        progaressIma.fillAmount = 0;
        // The int Range excludes the upper bound, so any index is valid; an empty TipStrings makes
        // the index lookup fail.
        TipText.text = "小提示：" + TipStrings[UnityEngine.Random.Range(0, TipStrings.Length)];

        Data.self.bgAS.Stop();
        Data.self.speakAS.Stop();

        StepLoggerManager.Instance.SendStep(2);
    }

    void OnDisable()
    {
        StepLoggerManager.Instance.SendStep(3);
    }


    /// <summary>
    /// The bar grows 0.01 per frame up to the load's progress while the scene loads, then on to 1,
    /// so going from 0 to 1 takes about 100 frames. The panel then hides itself.
    /// </summary>
    public IEnumerator StartLoadScene(int sceneI)
    {
        float DisplayProgress = 0f;
        float ToProgress = 0f;

        // Waits one frame end so the reset bar and tip are drawn before the load starts.
        yield return new WaitForEndOfFrame();
        AsyncOperation SceneAsyncOperation = Application.LoadLevelAsync(sceneI);
        while (!SceneAsyncOperation.isDone)
        {
            ToProgress = SceneAsyncOperation.progress;
            // The bar only moves toward the reported progress, 0.01 per frame, so it never runs
            // ahead of the real load.
            while (DisplayProgress < ToProgress)
            {
                DisplayProgress += 0.01f;
                progaressIma.fillAmount = DisplayProgress;
                yield return null;
            }
            yield return null;
        }
        ToProgress = 1f;
        while (DisplayProgress < ToProgress)
        {
            DisplayProgress += 0.01f;
            progaressIma.fillAmount = DisplayProgress;
            yield return null;
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the bar 0.2 at a time with a 0.3 s wait plus a frame per step: about five steps,
    /// roughly 1.5 s.
    /// </summary>
    public IEnumerator LoadSceneGloss()
    {
        float DisplayProgress = 0f;
        float ToProgress = 0f;

        ToProgress = 1f;
        while (DisplayProgress < ToProgress)
        {
            DisplayProgress += 0.2f;
            progaressIma.fillAmount = DisplayProgress;
            yield return new WaitForSeconds(0.3f);
            yield return null;
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same as the index overload, but loads the scene by name.
    /// </summary>
    public IEnumerator StartLoadScene(string sceneStr)
    {
        float DisplayProgress = 0f;
        float ToProgress = 0f;

        yield return new WaitForEndOfFrame();
        AsyncOperation SceneAsyncOperation = Application.LoadLevelAsync(sceneStr);
        while (!SceneAsyncOperation.isDone)
        {
            ToProgress = SceneAsyncOperation.progress;
            while (DisplayProgress < ToProgress)
            {
                DisplayProgress += 0.01f;
                progaressIma.fillAmount = DisplayProgress;
                yield return null;
            }
            yield return null;
        }
        ToProgress = 1f;
        while (DisplayProgress < ToProgress)
        {
            DisplayProgress += 0.01f;
            progaressIma.fillAmount = DisplayProgress;
            yield return null;
        }
        this.gameObject.SetActive(false);
    }
}
