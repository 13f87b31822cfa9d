/*
 * Component that Unity runs in edit mode as well as play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class QT_RenderBaseMap : MonoBehaviour
{
    public void Update()
    {

    }
}
