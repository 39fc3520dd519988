// Stand-in for UnityEngine.Audio's AudioMixer: present so that `using UnityEngine.Audio;` resolves; src uses nothing from it.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}
