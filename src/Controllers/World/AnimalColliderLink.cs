/*
 * Stores an Animal reference in a public field and has no behavior of its own.
 */
using UnityEngine;
using Assets.Scripts.Models.Animals;

namespace Assets.Scripts.Controllers.World
{
    public class AnimalColliderLink : MonoBehaviour
    {
        public Animal Animal;
    }
}
