/*
 * Drives the task screen with three tabs: daily, weekly and standing tasks. The constructor
 * registers the tabs, builds one row per task from each TaskManager list, wires the daily and
 * weekly refresh buttons and subscribes UpdateTaskList to Timer.MinuteEvent. Rows are never
 * re-created: SortTaskList redraws the existing TaskItemUI rows in display order after a refresh,
 * after a claimed award and on each minute tick. ShowUI updates the tab notice badges only while
 * the screen is active.
 */
using UnityEngine;
using System;

public class TaskUI 
{
	private Transform UI;
	private GameObject mObj;
	private TabUI tabUI;
	
	private TaskItemUI[] TaskDayUIs;
	private TaskItemUI[] TaskWeekUIs;
	private TaskItemUI[] TaskDays;
	
	private GameObject NoticeDay;
	private GameObject NoticeWeek;
	private GameObject NoticeTask;
	
	private const int InitY = 56;
	private const int Height = 72;
	/// <summary>
	/// This is the gold charged per refresh. Below 500 gold the refresh button shows a money
	/// prompt.
	/// </summary>
	private const int FreshCost = 500;
	
	public TaskUI (Transform ui) 
	{
		UI = ui;
		mObj = UI.gameObject;
		Transform TabDay = UI.Find("TabTaskDay");
		Transform TabWeek = UI.Find("TabTaskWeek");
		Transform TabTask = UI.Find("TabTask");
		NoticeDay = TabDay.Find("Notice").gameObject;
		NoticeWeek = TabWeek.Find("Notice").gameObject;
		NoticeTask = TabTask.Find("Notice").gameObject;
		
		GameObject ItemDay = UI.Find("Items/Day").gameObject;
		GameObject ItemWeek = UI.Find("Items/Week").gameObject;
		GameObject ItemTask = UI.Find("Items/Task").gameObject;
		
		GameObject FreshDayBtn = UI.Find("FreshDayBtn").gameObject;
		GameObject FreshWeekBtn = UI.Find("FreshWeekBtn").gameObject;
		GameObject FreshDayTip = UI.Find("FreshDayTip").gameObject;
		GameObject FreshWeekTip = UI.Find("FreshWeekTip").gameObject;
		tabUI = new TabUI();
		// The day and week tabs are registered with their refresh button and tip objects, and the
		// task tab is given none.
		tabUI.AddTab(TabDay.name, TabDay, ItemDay, FreshDayBtn, FreshDayTip);
		tabUI.AddTab(TabWeek.name, TabWeek, ItemWeek, FreshWeekBtn, FreshWeekTip);
		tabUI.AddTab(TabTask.name, TabTask, ItemTask);
		
		TaskDayUIs = new TaskItemUI[TaskManager.TasksDay.Length];
		TaskWeekUIs = new TaskItemUI[TaskManager.TasksWeek.Length];
		TaskDays = new TaskItemUI[TaskManager.Tasks.Length];
		
		InitTaskPanel(TaskManager.TasksDay, ResourceManager.TaskDay, ItemDay.transform, TaskDayUIs);
		// Weekly rows reuse the daily row prefab.
		InitTaskPanel(TaskManager.TasksWeek, ResourceManager.TaskDay, ItemWeek.transform, TaskWeekUIs);
		InitTaskPanel(TaskManager.Tasks, ResourceManager.Task, ItemTask.transform, TaskDays);
		
		UIEventListener.Get(FreshDayBtn).onClick = delegate (GameObject sender) 
		{  
			// There are two FreshTask overloads. This one checks gold and asks for confirmation,
			// and the callback runs the overload that spends gold and redraws the list.
			FreshTask(delegate (bool isChoise) {
				if (isChoise) 
				{
					FreshTask(Data.TaskDayInfo, TaskManager.TasksDayAll, TaskManager.TasksDay, TaskDayUIs);
				}

			});
		};
		
		UIEventListener.Get(FreshWeekBtn).onClick = delegate (GameObject sender) 
		{  
			FreshTask(delegate (bool isChoise) {
				if (isChoise) 
				{
					FreshTask(Data.TaskWeekInfo, TaskManager.TasksWeekAll, TaskManager.TasksWeek, TaskWeekUIs);
				}
				
			});
			
		};
		
		tabUI.ChoiseTab(TabDay.name);
		
		// Each minute tick re-sorts and redraws all three lists from the current task data.
		Timer.MinuteEvent += UpdateTaskList; 
		
		FreshDayTip.GetComponent<UILabel>().text = Internation.GetProperty("TipDayTask");
		FreshWeekTip.GetComponent<UILabel>().text = Internation.GetProperty("TipWeekTask");
	}
	
	public void ShowUI()
	{
		if (mObj.activeSelf)
		{
			NoticeDay.SetActive(TaskManager.CheckTask(TaskManager.TasksDay));
			NoticeWeek.SetActive(TaskManager.CheckTask(TaskManager.TasksWeek));
			NoticeTask.SetActive(TaskManager.CheckTask(TaskManager.Tasks));
		}
	}
		
	private void FreshTask(Action<bool> callback)
	{
		if (Data.UsersInfo.Gold >= FreshCost) 
		{
			// The gold check happens before the prompt, and gold is deducted only in the other
			// overload after a yes.
			PromptUI.Choise(Internation.GetProperty("FreshTask"), callback);
		}
		else
		{
			PromptUI.Show(Internation.GetProperty("MoneyNotEnough"));
		}
	}
	
	private void FreshTask(Data.TaskInfo taskInfo, Task[] all, Task[] tasks, TaskItemUI[] uis)
	{
		// Gold is deducted without a second check, so this relies on the check made before the
		// prompt.
		Data.UsersInfo.Gold -= FreshCost;
		TaskManager.FreshTask(taskInfo, all, tasks);
		SortTaskList(tasks, uis);
		
		AudioManager.Play(ResourceManager.SU_Swipe);
	}
	
	/// <summary>
	/// Rows are stacked from y 56 in 72-unit steps, so row 3 sits at -160. UIs must be at least as
	/// long as tasks.
	/// </summary>
	private void InitTaskPanel(Task[] tasks, GameObject rowPrefab, Transform ScrollView, TaskItemUI[] UIs)
	{
		for (int i=0; i<tasks.Length; i++)
		{
			GameObject row = UnityEngine.Object.Instantiate(rowPrefab) as GameObject;
			row.transform.parent = ScrollView;
			row.transform.localScale = new Vector3(1, 1, 1);
			row.transform.localPosition = new Vector3(0, InitY-i*Height, 0);
			// Each row keeps the whole list and UIs so that its award button can re-sort them.
			UIs[i] = new TaskItemUI(row, tasks, i, this, UIs);
		}
		SortTaskList(tasks, UIs);
	}
	
	private void SortTaskList(Task[] tasks, TaskItemUI[] UIs)
	{
		// Rows are reused by position rather than bound to tasks, and list order is kept within
		// each group. Tasks [unfinished A, claimed B, unclaimed C] show as C, A, B. Null entries
		// are skipped, so with fewer live tasks the trailing rows are left as they were.
		int index = -1;
		// 已完成 未领取 -> 未完成 -> 已完成 已领取 //
		for (int i=0; i<tasks.Length; i++)
		{
			Task task = tasks[i];
			if (task != null && task.isFinish && !task.isReceive)
			{
				index ++;
				UIs[index].ShowUI(task);
			}
		}
		for (int i=0; i<tasks.Length; i++)
		{
			Task task = tasks[i];
			if (task != null && !task.isFinish)
			{
				index ++;
				UIs[index].ShowUI(task);
			}
		}
		for (int i=0; i<tasks.Length; i++)
		{
			Task task = tasks[i];
			if (task != null && task.isFinish && task.isReceive)
			{
				index ++;
				UIs[index].ShowUI(task);
			}
		}
	}
	
	public void UpdateTaskList(object sender, Timer.Date date)
	{
		SortTaskList(TaskManager.TasksDay, TaskDayUIs);
		SortTaskList(TaskManager.TasksWeek, TaskWeekUIs);
		SortTaskList(TaskManager.Tasks, TaskDays);
	}
	
	public class TaskItemUI
	{
		private TaskUI TaskUI;
		private GameObject ItemUI;
		private Transform UI;
		private TaskItemUI[] UIs;
		private Task[] Tasks;
		
		private UISprite ItemIcon;
		private UILabel Description;
		private UISprite Progress;
		private UILabel ProgressNum;
		private GameObject Notice;
		private UISprite AwardBtn;
		private GameObject CountS;
		private GameObject CountM;
		private UILabel CountSLab;
		private UILabel CountMLab;
		private UISprite TaskLevel;
		private UIAnimation Anim;
		private GameObject CompleteMask;
		
		public TaskItemUI(GameObject ItemUI, Task[] tasks, int index, TaskUI TaskUI, TaskItemUI[] UIs)
		{
			this.TaskUI = TaskUI;
			this.UIs = UIs;
			Tasks = tasks;
			Init(ItemUI, tasks, index);
		}
		
		private void Init(GameObject ItemUI, Task[] tasks, int index)
		{
			this.ItemUI = ItemUI;
			UI = ItemUI.transform;
			ItemIcon = UI.Find("ItemIcon").GetComponent<UISprite>();
			Description = UI.Find("Description").GetComponent<UILabel>();
			Progress = UI.Find("ProgressBar/Progress").GetComponent<UISprite>();
			ProgressNum = UI.Find("ProgressBar/ProgressNum").GetComponent<UILabel>();
			Notice = UI.Find("Notice").gameObject;
			AwardBtn = UI.Find("AwardBtn").GetComponent<UISprite>();
			CountS = UI.Find("Count/Count").gameObject;
			CountM = UI.Find("Count/Count2").gameObject;
			CountSLab = UI.Find("Count/Count/Label").GetComponent<UILabel>();
			CountMLab = UI.Find("Count/Count2/Label").GetComponent<UILabel>();
			Anim = UI.Find("Anim").GetComponent<UIAnimation>();
			CompleteMask = UI.Find("CompleteMask").gameObject;

            // TaskLevel stays null when the row has no such child, and ShowUI then leaves it
            // alone.
            if (UI.Find("TaskLevel") != null)
            {
                TaskLevel = UI.Find("TaskLevel").GetComponent<UISprite>();
            }
		}
		
		public void ShowUI(Task task)
		{
			Description.text = task.description;
			// The float cast avoids integer division: a count of 3 out of 5 gives 0.6 rather than
			// 0.
			Progress.fillAmount = (float)task.count / task.total;
			ProgressNum.text = task.count + "/" + task.total;
			// An unfinished task shows the notice and a white bar. A finished but unclaimed task
			// shows the award button. A claimed task keeps the button with the sprite Null and
			// adds the complete mask.
			if (!task.isFinish)
			{
				Notice.SetActive(true);
				AwardBtn.gameObject.SetActive(false);
				CompleteMask.SetActive(false);
				Progress.color = ColorTool.White;
			}
			else if (!task.isReceive)
			{
				Notice.SetActive(false);
				AwardBtn.gameObject.SetActive(true);
				CompleteMask.SetActive(false);
				AwardBtn.spriteName = "AwardBtn";
				Progress.color = ColorTool.Green;
			}
			else
			{
				Notice.SetActive(false);
				AwardBtn.gameObject.SetActive(true);
				CompleteMask.SetActive(true);
				AwardBtn.spriteName = "Null";
				Progress.color = ColorTool.Green;
			}
			
			// Gold uses the Count2 label, and Trophy and Oilcan get an Item-prefixed icon. Any
			// other reward name is used directly as the sprite name.
			if (task.reward.ItemName == "Gold") 
			{
				CountS.SetActive(false);
				CountM.SetActive(true);
				CountMLab.text = task.reward.Count.ToString();
				ItemIcon.spriteName = "Item"+task.reward.ItemName;
			}
			else if (task.reward.ItemName == "Trophy" || task.reward.ItemName == "Oilcan")
			{
				CountS.SetActive(true);
				CountM.SetActive(false);
				CountSLab.text = task.reward.Count.ToString();
				ItemIcon.spriteName = "Item"+task.reward.ItemName;		
			}
			else
			{
				CountS.SetActive(true);
				CountM.SetActive(false);
				CountSLab.text = task.reward.Count.ToString();
				ItemIcon.spriteName = task.reward.ItemName;			
			}
			if (TaskLevel != null)
			{
				TaskLevel.spriteName = "Task_"+task.lv;
			}
			
			// Assigning onClick replaces the previous handler, so the button always claims the
			// task last shown in this row.
			UIEventListener.Get(AwardBtn.gameObject).onClick = delegate (GameObject sender) 
			{
				AcceptAward(task);
			};
		}
		
		private void AcceptAward(Task task)
		{
			// A successful claim re-sorts the list, which moves this task into the claimed group
			// and may show a different task in this row.
			if (TaskManager.AcceptAward(Tasks, task.ID))
			{
				Anim.Play();
				TaskUI.SortTaskList(Tasks, UIs);
				AudioManager.Play(ResourceManager.SU_Btn);
			}
		} 
	}
}
