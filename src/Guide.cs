/*
 * Base for tutorial behaviours that pause the game on a step, show a hint, and wait for a click.
 * InitUI finds the mask, panel, hint label and Next/Skip buttons by path under this transform,
 * shows the mask and hides the panel, so it must run before any StepHandle call. Each StepHandle
 * call increments Step and rebinds the click handler of the given object. The three-argument form
 * shows the panel with a localized hint, hides the Next button, calls the subclass's HideUI,
 * re-shows Comp and sets timeScale to 0. The one-argument form hides the panel, sets timeScale
 * back to 1 and installs an empty click handler.
 */
using UnityEngine;

public abstract class Guide : MonoBehaviour
{
    public static bool isGuide;//是否是教程
    /// <summary>
    /// 当前步骤
    /// </summary>
    public int Step = 0;
    /// <summary>
    /// 控制Step++速度
    /// </summary>
    public float Wait = 0;
    protected Transform mTran;
    protected GameObject GuideMask;
    protected GameObject GuidePanel;
    protected UILabel NoticeLab;
    protected GameObject NextBtn;
    protected GameObject SkipBtn;

    protected void InitUI()
    {
        mTran = transform;
        GuideMask = mTran.Find("Main/Guide/GuideMask").gameObject;
        GuidePanel = mTran.Find("Main/Guide/GuidePanel").gameObject;
        NoticeLab = mTran.Find("Main/Guide/GuidePanel/Dialog/Guider/Desc").GetComponent<UILabel>();
        NextBtn = mTran.Find("Main/Guide/GuidePanel/Dialog/Next").gameObject;
        SkipBtn = mTran.Find("Main/Guide/GuidePanel/Dialog/Skip").gameObject;

        GuideMask.SetActive(true);
        GuidePanel.SetActive(false);
    }
    protected abstract void HideUI();
    private void StepHandle(bool isPlay, GameObject Comp, UIEventListener.VoidDelegate action, string property)
    {
        Step++;
        if (isPlay)
        {
            GuidePanel.SetActive(false);
            Time.timeScale = 1;
        }
        else
        {
            GuidePanel.SetActive(true);
            NextBtn.SetActive(false);
            HideUI();
            NoticeLab.text = Internation.GetProperty(property);
            Comp.SetActive(true);
            Time.timeScale = 0;
        }
        // Assignment replaces any earlier onClick handler on Comp, so only this step's action
        // fires.
        UIEventListener.Get(Comp).onClick = action;
    }
    protected void StepHandle(GameObject Comp, UIEventListener.VoidDelegate action, string property)
    {
        StepHandle(false, Comp, action, property);
    }
    protected void StepHandle(GameObject Comp)
    {
        StepHandle(true, Comp, (GameObject sender) => { }, null);
    }
}
