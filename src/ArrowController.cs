/*
 * Moves a launched arrow straight along the direction given to Shoot and destroys it three seconds
 * later.
 */
using System.Collections;
using UnityEngine;

public class ArrowController : MonoBehaviour
{
    public Rigidbody Rb;
    private bool _isShoot = false;
    private Vector3 _direction;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        if (_isShoot)
        {
            // Fixed 0.05-unit step per frame for a unit direction, not scaled by frame time.
            transform.position += _direction*0.05f;
        }
    }

    public void Shoot(Vector3 direction)
    {
        _direction = direction;
        _isShoot = true;
        StartCoroutine(DelayDestroy());
    }

    private IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(3);
        Destroy(gameObject);
    }
}
