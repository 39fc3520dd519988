// Stand-in for NGUI's UIRoot: marks the top of the UI hierarchy.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
