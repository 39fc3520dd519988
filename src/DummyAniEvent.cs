using UnityEngine;

/// <summary>
/// The animation event receiver of a display model: the events its clips carry are ignored.
/// </summary>
public class DummyAniEvent : MonoBehaviour
{
}
