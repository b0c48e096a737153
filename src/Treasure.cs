/*
 * Shows one randomly chosen prize among its "Items" children. Once the player comes within a
 * speed-based distance, it spawns the matching pooled object and sends it spinning up and back
 * down. Update drops only once per activation, and OnEnable re-rolls the prize after a drop.
 */
using UnityEngine;
using System.Collections;

public class Treasure : MonoBehaviour
{     
    private Transform mTran;
    private Transform playerTran;
    /// <summary>
    /// Set when the prize drops so that Update spawns it only once; OnEnable clears it.
    /// </summary>
    private bool isDrop;

    private string[] Items = new string[] { "GoldBrickBig", "Bomb", "Trophy" };
    /// <summary>
    /// These are cumulative roll thresholds that line up with Items: a roll of 0-40 picks index 0,
    /// 41-80 picks index 1 and 81-99 picks index 2.
    /// </summary>
    private int[] Changes = new int[] { 40, 80, 100 };
    private int ItemIndex;
    private GameObject[] ItemsObject;

    private int Distance;

    private const int Heigh = 6;
    private const int RotateSpeed = 360;
    private const int YSpeed = 10;

    // Use this for initialization
    private void Start()
    {
        mTran = transform;

        playerTran = PlayerControl.Self.mTran;
        // For example, a maxSpeed of 20.5 gives 61 after truncation.
        Distance = (int)PlayerControl.Self.racer.maxSpeed * 3;

        Transform trans = mTran.Find("Items");
        ItemsObject = new GameObject[trans.childCount];
        for (int i = 0, imax = trans.childCount; i < imax; i++)
        {
            ItemsObject[i] = trans.GetChild(i).gameObject;
        }
        
        RandomItem();
    }

    private void OnEnable()
    {
        // OnEnable runs before Start on first activation, when ItemsObject is still empty, so
        // RandomItem must wait for a real drop.
        if (isDrop)
        {
            isDrop = false;
            RandomItem();
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (!isDrop )
        {
            if (mTran.position.z < playerTran.position.z + Distance)
            {
                isDrop = true;
                GameObject go = PoolManager.GetObject(Items[ItemIndex]);
                go.transform.position = mTran.position;
                go.transform.rotation = Quaternion.identity;
                go.SetActive(true);
                
                StartCoroutine(Drop(go.transform));
            }
        }
    }

    private void RandomItem()
    {
        // The roll is 0 to 99, so the final threshold of 100 always matches.
        int value = Random.Range(0, 100);
        for (int i = 0, imax = Changes.Length; i < imax; i++)
        {
            if (value <= Changes[i])
            {
                ItemIndex = i;
                break;
            }
        }

        for (int i = 0, imax = ItemsObject.Length; i < imax; i++)
        {
            ItemsObject[i].SetActive(ItemIndex == i);
        }
    }

    private IEnumerator Drop(Transform prize)
    {
        float delta = 0;
        float YHeigh = prize.position.y + Heigh;
        while (prize.position.y < YHeigh)
        {
            delta = Time.deltaTime;
            prize.Rotate(Vector3.up * RotateSpeed * delta, Space.World);
            // Translate moves in local space, but rotation starts at identity and only turns about
            // world up, so local up stays world up.
            prize.Translate((new Vector3(0, YSpeed, 0) * delta));
            yield return new WaitForEndOfFrame();
        }
        while (prize.position.y > 0)
        {
            delta = Time.deltaTime;
            prize.Rotate(Vector3.up * RotateSpeed * delta, Space.World);
            prize.Translate((new Vector3(0, -YSpeed, 0) * delta));
            yield return new WaitForEndOfFrame();
        }
    }
}
