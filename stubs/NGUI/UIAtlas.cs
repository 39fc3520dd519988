// Stand-in for NGUI's UIAtlas: a named sprite atlas that may point at a replacement atlas.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public UIAtlas replacement;
}
