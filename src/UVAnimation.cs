/*
 * Scrolls this renderer's main texture horizontally at ScrollSpeed per second and wraps the offset
 * back by OffsetLimit.
 */
using UnityEngine;

public class UVAnimation : MonoBehaviour
{

    MeshRenderer render;
    Material mat;

    public float ScrollSpeed = 0.5f;
    public float OffsetLimit;
    private float offset;

    // Use this for initialization
    void Start()
    {
        render = GetComponent<MeshRenderer>();
        mat = render.material;
    }

    // Update is called once per frame
    void Update()
    {
        offset += Time.deltaTime * ScrollSpeed;
         // Subtracting keeps the overshoot, so a limit of 1 and an offset of 1.02 become 0.02.
         if (offset >= OffsetLimit)
             offset = offset - OffsetLimit;
        mat.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
}
