// Stand-in for the AQUAS water's render-queue script (RenderQueueWaterEditor): a plain data holder; nothing is rendered.
using UnityEngine;

public class RenderQueueWaterEditor : MonoBehaviour
{
    public int renderQueueIndex;
}
