/*
 * Shows short-lived bullet impact markers from a fixed pool: ShowBulletHit moves the first
 * inactive pooled object to the hit point, and a coroutine keeps it visible for half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class BulletHitController : MonoBehaviour
    {
        public List<GameObject> BulletHits;

        public void ShowBulletHit(Vector3 pos)
        {
            // If every marker is already active, the call returns without showing anything.
            foreach (var bulletHit in BulletHits)
            {
                if (!bulletHit.activeSelf)
                {
                    bulletHit.transform.position = pos;
                    StartCoroutine(ShowHitCoroutine(bulletHit));
                    return;
                }
            }
        }

        private IEnumerator ShowHitCoroutine(GameObject go)
        {
            go.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            go.SetActive(false);
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
        }
    }
}
