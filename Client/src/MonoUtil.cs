/*
 * Singleton MonoBehaviour that runs small coroutines for callers. ResetCameraRotation sets a
 * transform's local rotation to identity 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 各种方便的单例类Mono
/// </summary>
public class MonoUtil : UnitySingleton<MonoUtil>
{
    public void ResetCameraRotation(Transform transform) {
        if (transform == null)
        {
            return;
        }
        StartCoroutine(WaitForResetRotation(transform));
    }
    IEnumerator WaitForResetRotation(Transform transform) {
        yield return new WaitForSeconds(0.1f);
        transform.localRotation = Quaternion.identity;
    }
}
