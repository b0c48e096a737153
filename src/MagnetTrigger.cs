/*
 * Pulls Gold-tagged objects that enter this trigger toward the trigger's position, holding up to
 * 32 at once in a fixed pool of GoldMagnet slots built in Start. OnTriggerEnter claims a free
 * slot, LateUpdate moves each held gold closer with growing speed and frees slots whose gold has
 * been deactivated, and OnDisable releases every slot. Claiming calls Active and releasing calls
 * DeActive on the gold's FollowCamera component.
 */
using UnityEngine;

/// <summary>
/// 磁铁触发器
/// </summary>
public class MagnetTrigger : MonoBehaviour
{
    private Transform mTran;
    private GoldMagnet[] golds;

    private const int count = 32;
    private float speed = 30;

    void Start()
    {
        mTran = transform;

        golds = new GoldMagnet[count];
        for (int i = 0; i < count; i++)
        {
            golds[i] = new GoldMagnet();
        }
    }
    void LateUpdate()
    {
        float delta = Time.deltaTime;
        for (int i = 0; i < count; i++)
        {
            GoldMagnet goldInfo = golds[i];
            Transform gold = goldInfo.Tran;
            if (gold != null)
            {
                if (gold.gameObject.activeSelf)
                {
                    // Velocity grows by 2 per second: with speed 30, Velocity 1 and a 0.02 s frame
                    // it becomes 1.04, and each of the two moves steps up to 0.624, so up to 1.248
                    // per frame.
                    goldInfo.Velocity += delta * 2;
                    gold.position = Vector3.MoveTowards(
                        gold.position, mTran.position, Time.deltaTime * this.speed * goldInfo.Velocity);
                    gold.position = Vector3.MoveTowards(
                        gold.position, mTran.position, Time.deltaTime * this.speed * goldInfo.Velocity);
                }
                else
                {
                    gold.GetComponent<FollowCamera>().DeActive();
                    goldInfo.Tran = null;
                }
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Gold")
        {
            Transform tran = other.transform;
            // The empty-bodied loop stops at the first slot Replace fills; when all 32 slots are
            // taken, the gold is not pulled.
            for (int i = 0; i < count && !golds[i].Replace(tran); i++) ;
        }
    }
    void OnDisable()
    {
        for (int i = 0; i < count; i++)
        {
            if (golds[i].Tran)
            {
                golds[i].Tran.GetComponent<FollowCamera>().DeActive();
                golds[i].Tran = null;
            }
        }
    }

    public class GoldMagnet
    {
        public Transform Tran;
        public float Velocity = 0;

        public bool Replace(Transform tr)
        {
            bool taken = false;
            if (Tran == null)
            {
                Tran = tr;
                Velocity = 1;
                tr.GetComponent<FollowCamera>().Active();
                taken = true;
            }
            return taken;
        }
    }
}
