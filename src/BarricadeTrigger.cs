/*
 * Lists only Player in Tags and, on Exit, raises the static AvoidEvent, shared by every instance,
 * with this trigger's GameObject; Enter does nothing.
 */
using UnityEngine;

public class BarricadeTrigger : TriggerBase
{
    public static AvoidEvent AvoidEvent;

    public override void InitTrigger()
    {
        Tags = new string[] { "Player" };
    }
    public override void Enter(GameObject obj)
    {
    }
    public override void Exit(GameObject obj)
    {
        if (AvoidEvent != null)
        {
            AvoidEvent.Invoke(gameObject);
        }
    }
}
