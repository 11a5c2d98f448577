/*
 * Holds a reference to the player's real head object.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
	public class DummyPlayerHeadObject : MonoBehaviour
	{
		public  PlayerHeadObject PlayerRealHead;
	}
}
