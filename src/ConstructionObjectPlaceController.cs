/*
 * Unity component that stores a construction object type on its GameObject.
 */
using Assets.Scripts.Models.Items;
using UnityEngine;

public class ConstructionObjectPlaceController : MonoBehaviour
{
    #region Public Fields

    public ConstructionObjectType ConstrObjType;

    #endregion Public Fields
}
