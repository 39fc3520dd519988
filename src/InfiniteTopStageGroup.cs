/*
 * Holds references to ten InfiniteTopContent entries, with the array sized to ten by default.
 */
using UnityEngine;

public class InfiniteTopStageGroup : MonoBehaviour
{
	public InfiniteTopContent[] TopContents = new InfiniteTopContent[10];
}
