/*
 * Spins the object about its local up axis at RotationSpeed degrees per second, using the
 * transform cached in Awake.
 */
using UnityEngine;

public class SelfRotation : MonoBehaviour
{
    public float RotationSpeed = 1; //rotate speed

    private Transform mCacheTransform;

    void Awake()
    {
        mCacheTransform = transform;
    }

    void Update()
    {
        mCacheTransform.Rotate(Vector3.up, Time.deltaTime * RotationSpeed);
    }
}
