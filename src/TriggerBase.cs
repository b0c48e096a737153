/*
 * Base for trigger volumes. Start caches the player singletons and finds the owning vehicle when
 * the trigger sits under a child named Area. It then lets the subclass set Tags in InitTrigger.
 * Enter or Exit runs once per contact, for the first tag the other collider matches.
 */
using UnityEngine;

public abstract class TriggerBase : MonoBehaviour
{
    protected PlayerControl playerControl;
    protected Player player;
    protected Vehicle vehicle;
    protected string[] Tags;

    private void Start()
    {
        playerControl = PlayerControl.Self;
        player = Player.Self;
        if(transform.parent != null && transform.parent.name == "Area")
            vehicle = vehicle ?? transform.parent.parent.GetComponent<Vehicle>();
        InitTrigger();
    }
    private void OnTriggerEnter(Collider other)
    {
        // Tags is null until InitTrigger runs, and contacts before that are ignored.
        if (Tags == null) return;
        var tag = other.tag;
        for (var i = 0; i < Tags.Length; i++)
        {
            if (tag == Tags[i])
            {
                Enter(other.gameObject);
                break;
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (Tags == null) return;
        var tag = other.tag;
        for (var i = 0; i < Tags.Length; i++)
        {
            if (tag == Tags[i])
            {
                Exit(other.gameObject);
                break;
            }
        }
    }
    public abstract void InitTrigger();
    public abstract void Enter(GameObject obj);
    public abstract void Exit(GameObject obj);
}
