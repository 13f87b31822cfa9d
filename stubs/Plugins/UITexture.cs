// Stand-in for NGUI's UITexture widget: the texture it shows.
using UnityEngine;

public class UITexture : MonoBehaviour
{
    public Texture mainTexture { get; set; }
}
