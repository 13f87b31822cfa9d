/*
 * Sets the sprite of the attached UISprite through the write-only image property; StateLst is not
 * read by this class.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class ImageState : MonoBehaviour
{
    public string[] StateLst;
    private UISprite mCurTex;

    void Awake()
    {
        mCurTex = transform.GetComponent<UISprite>();
    }

    public string image
    {
        set
        {
            mCurTex.spriteName = value;
        }
    }
}
