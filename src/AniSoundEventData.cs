/*
 * Plain data holder pairing a clip name with one integer parameter.
 */
using UnityEngine;

public class AniSoundEventData
{
    public string ClipName;
    public int intParameter;

}
