// Stand-in for the AQUAS water reflection (AQUAS_Reflection): a plain component; nothing is reflected.
using UnityEngine;

public class AQUAS_Reflection : MonoBehaviour
{
}
