/*
 * Switches the main menu between named screens. The constructor finds each screen's UIPlayTween
 * under the given root and registers it in Tweens. SetLayout then shows the set of tweens for the
 * requested layout, picks the display camera, runs any refresh that screen needs, and plays a
 * transition sound.
 */
using UnityEngine;

public class UIControl : UIController
{
    /// <summary>
    /// The constructor sets this, so it points at the most recently built UIControl.
    /// </summary>
    public static UIControl UIC;

    private MenuUI MenuUI;
    private DisplayCamera DisCamera;

    public static bool Restart;

    public class UILayout
    {
        /// <summary>
        /// These values are the only layouts SetLayout handles. Any other string still updates
        /// Layout and plays the sound, but shows nothing.
        /// </summary>
        public const string Rank = "Rank";
        public const string Shop = "Shop";
        public const string Mall = "Mall";
        public const string Attribute = "Attribute";
        public const string CarLvUp = "CarLvUp";
        public const string Task = "Task";
    }

    private UIPlayTween Rank;
    private UIPlayTween Shop;
    private UIPlayTween Mall;
    private UIPlayTween Attribute;
    private UIPlayTween CarLvUp;
    private UIPlayTween Task;
    private UIPlayTween RacerTitle;
    private UIPlayTween RacerTitle2;
    private UIPlayTween BtnPrevious;
    private UIPlayTween BtnNext;
    public UIPlayTween Race;
    private UIPlayTween Back;
    public UIPlayTween BuyRacer;
    private UIPlayTween CarDisplay;
    private UIPlayTween Display;
    private UIPlayTween RaceStart;
    private UIPlayTween RacerIndex;

    /// <summary>
    /// Each path must exist under ui; otherwise Find returns null and GetComponent throws a
    /// NullReferenceException.
    /// </summary>
    public UIControl(Transform ui, MenuUI menuUI)
    {
        InitBase();
        UIC = this;
        MenuUI = menuUI;
        DisCamera = Camera.main.GetComponent<DisplayCamera>();
        Rank = ui.Find("Rank").GetComponent<UIPlayTween>();
        Shop = ui.Find("Shop").GetComponent<UIPlayTween>();
        Mall = ui.Find("Mall").GetComponent<UIPlayTween>();
        Attribute = ui.Find("Attribute").GetComponent<UIPlayTween>();
        CarLvUp = ui.Find("CarLvUp").GetComponent<UIPlayTween>();
        Task = ui.Find("Task").GetComponent<UIPlayTween>();
        RacerTitle = ui.Find("Display/RacerTitle").GetComponent<UIPlayTween>();
        BtnPrevious = ui.Find("Display/BtnPrevious").GetComponent<UIPlayTween>();
        BtnNext = ui.Find("Display/BtnNext").GetComponent<UIPlayTween>();
        Race = ui.Find("Buttons/Race").GetComponent<UIPlayTween>();
        Back = ui.Find("Buttons/Back").GetComponent<UIPlayTween>();
        BuyRacer = ui.Find("Buttons/BuyRacer").GetComponent<UIPlayTween>();
        CarDisplay = ui.Find("Buttons/CarDisplayBtn").GetComponent<UIPlayTween>();
        Display = ui.Find("Display/Display").GetComponent<UIPlayTween>();
        RaceStart = ui.Find("Buttons/RaceStart").GetComponent<UIPlayTween>();
        RacerTitle2 = ui.Find("Display/RacerTitle2").GetComponent<UIPlayTween>();
        RacerIndex = ui.Find("Display/RacerIndex").GetComponent<UIPlayTween>();
        Tweens.Add(Rank);
        Tweens.Add(Shop);
        Tweens.Add(Mall);
        Tweens.Add(Attribute);
        Tweens.Add(CarLvUp);
        Tweens.Add(Task);
        Tweens.Add(RacerTitle);
        Tweens.Add(BtnPrevious);
        Tweens.Add(BtnNext);
        Tweens.Add(Race);
        Tweens.Add(Back);
        Tweens.Add(BuyRacer);
        Tweens.Add(CarDisplay);
        Tweens.Add(Display);
        Tweens.Add(RaceStart);
        Tweens.Add(RacerTitle2);
        Tweens.Add(RacerIndex);
    }

    protected override void SetLayout(string layout, bool isEnter)
    {
        // Requesting the current layout again does nothing, and no sound plays.
        if (layout != Layout)
        {
            Layout = layout;
            // Every layout plays the swipe sound except CarLvUp, which swaps in the menu sound.
            AudioClip clip = ResourceManager.SU_Swipe;
            switch (Layout)
            {
                case UILayout.Rank:
                    ShowUI(new UIPlayTween[] { Rank, Race, CarDisplay, RacerTitle2 });
                    // Camera 0 is used for every layout except Attribute, which switches to camera
                    // 1.
                    DisCamera.ChangeCamera(0);
                    // Rank, Shop and CarLvUp call RacerUI.Self.BackToRacer, so RacerUI.Self must
                    // be set before these layouts are shown.
                    RacerUI.Self.BackToRacer();
                    // Only the Rank layout updates MenuUI's task list.
                    MenuUI.UpdateTaskList();
                    break;
                case UILayout.Shop:
                    ShowUI(new UIPlayTween[] { Back, Shop, CarDisplay, RaceStart, RacerTitle2 });
                    DisCamera.ChangeCamera(0);
                    RacerUI.Self.BackToRacer();
                    break;
                case UILayout.Mall:
                    ShowUI(new UIPlayTween[] { Back, Mall });
                    DisCamera.ChangeCamera(0);
                    break;
                case UILayout.Attribute:
                    // Attribute is the only layout that shows the previous and next buttons,
                    // RacerTitle, RacerIndex and Display. It also notifies MenuUI through
                    // CallBackEnter.
                    ShowUI(new UIPlayTween[] { Back, Attribute, Race, BtnPrevious, BtnNext, RacerTitle, RacerIndex, Display });
                    DisCamera.ChangeCamera(1);
                    MenuUI.CallBackEnter();
                    break;
                case UILayout.CarLvUp:
                    // CarLvUp keeps the Attribute panel visible next to the level-up panel.
                    ShowUI(new UIPlayTween[] { Back, Attribute, Race, CarLvUp, CarDisplay, RacerTitle2 });
                    DisCamera.ChangeCamera(0);
                    RacerUI.Self.BackToRacer();
                    clip = ResourceManager.SU_Menu;
                    break;
                case UILayout.Task:
                    ShowUI(new UIPlayTween[] { Back, Task });
                    DisCamera.ChangeCamera(0);
                    break;
            }
            AudioManager.Play(clip);
        }
    }
}
