// Stand-in for the Time of Day sky (TOD_Sky): plain data holders; no sky is drawn or lit.
using UnityEngine;

public class TOD_Sky : MonoBehaviour
{
    public TOD_CycleParameters Cycle = new TOD_CycleParameters();
    public TOD_CloudParameters Clouds = new TOD_CloudParameters();
    public TOD_DayParameters Day = new TOD_DayParameters();
    public TOD_NightParameters Night = new TOD_NightParameters();

    public bool IsNight { get; set; }
}

public class TOD_CycleParameters
{
    public float Hour;
}

public class TOD_CloudParameters
{
    public float Brightness;
    public float Coverage;
    public float Opacity;
    public float Size;
}

public class TOD_DayParameters
{
    public float LightIntensity;
}

public class TOD_NightParameters
{
    public float LightIntensity;
}
