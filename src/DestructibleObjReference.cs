/*
 * Unity component that holds a reference to another GameObject, DestructibleObj.
 */
using UnityEngine;

public class DestructibleObjReference : MonoBehaviour
{
    #region Public Fields

    public GameObject DestructibleObj;

    #endregion Public Fields
}
