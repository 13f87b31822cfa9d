/*
 * Writes Localization.Get(Key) into this object's text, then removes itself during play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class KOFLocalization : MonoBehaviour {
    public string Key;

    void Awake() {
        KOFHelperFunction.ChangeTextContent(transform, Localization.Get(Key));
        if (Application.isPlaying) {
            Destroy(this);
        }
    }
}
