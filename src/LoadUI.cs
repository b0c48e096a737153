/*
 * Shows a loading screen while the "Menu" scene loads in the background, and holds scene
 * activation until the on-screen counter reaches 100 percent. The counter advances one percent per
 * frame and does not follow the load operation's own progress. At every tenth value, PreLoad
 * initializes one game manager, which spreads that work over separate frames.
 */
using System.Collections;
using UnityEngine;

public class LoadUI : MonoBehaviour
{
    private UISprite    Bar;
    private UILabel     Label;

    private void Start()
    {
        Bar     = transform.Find("Main/LoadProgress/Bar").GetComponent<UISprite>();
        Label   = transform.Find("Main/LoadProgress/Progress").GetComponent<UILabel>();

        AndroidAPI.Invoke("ShowHomeAds");

        TaskManager.Clear();

        // RacerAll and Ranks are set to null here, before RacerManager.Init and RankManager.Init
        // run at 30 and 80 percent.
        RacerManager.RacerAll = null;
        RankManager.Ranks = null;

        StartCoroutine(LoadGame("Menu"));
    }

    IEnumerator LoadGame(string SceneName)
    {
        var displayProgress = 0;
        var op = Application.LoadLevelAsync(SceneName);
        // Activation stays off until the counter loop ends, even if loading finishes first.
        op.allowSceneActivation = false;
        var Progress = 100;
        while (displayProgress <= Progress)
        {
            // The counter is incremented before it is shown, so the values run from 1 to 100 and
            // take at least 100 frames.
            if (displayProgress < Progress)
            {
                ++displayProgress;
            }
            Label.text = displayProgress + "%";
            Bar.fillAmount = displayProgress * 0.01f;
            if(displayProgress % 10 == 0)
                PreLoad(displayProgress);
            yield return new WaitForEndOfFrame();
            if (displayProgress >= Progress)
            {
                break;
            }
        }
        op.allowSceneActivation = true;
    }

    private void PreLoad(int Progress)
    {
        if(Progress == 10)
        {
            ResourceManager.Init();
        }
        else if(Progress == 30)
        {
            RacerManager.Init();
        }
        else if(Progress == 40)
        {
            MallManager.Init();
        }
        else if(Progress == 50)
        {
            TaskManager.Init();
        }
        else if(Progress == 80)
        {
            RankManager.Init();
        }
        else if(Progress == 90)
        {
            SignInManager.Init();
        }
    }
}
