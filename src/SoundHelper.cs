/*
 * Plays background music and sound effects by numeric id, using the id's decimal string as the
 * AudioController id. An id that AudioController does not report as valid is first loaded, then
 * added to a "BGM" or "SFX" category, then played. BGM clips come from Resources or an asset
 * bundle, and SFX clips come from an asset bundle, both named by LowDataMgr sound data.
 * PlayBgmSound records the last requested id and load mode so ActiveBgmSound can replay or stop
 * that track later. SetSoundLoad registers a clip without playing it.
 */
using UnityEngine;

public class SoundHelper : MonoBehaviour {

    public static AudioClip SfxClip = null;

    public static void PlayBgmSound( uint id, bool NotAssetBundle = false, string filename = "", bool loop = true )
    {
        // These are stored before the option and zero checks, so a track requested while BGM is
        // switched off can still be replayed later by ActiveBgmSound(true).
        SelectBgmId = id;
        SelectNotAssetBundleType = NotAssetBundle;

		// PlayerPrefs.GetString returns an empty string for an unset key, so playback goes ahead
		// unless the option was saved as "False".
		if( PlayerPrefs.GetString(eGameOption.BackGroundSound.ToString()) == "False" )
		{
			return;
		}

        if( id == 0 ){ return; }

		string AudioId = id.ToString();

		if( !AudioController.IsValidAudioID(AudioId) ) 
		{
            if (NotAssetBundle)
            {
                // An empty filename falls back to the sound file that LowDataMgr lists for this
                // id.
                AudioClip clip = Resources.Load("Sound/" + (filename != string.Empty ? filename : LowDataMgr.GetSoundResourceData(id).soundFile)) as AudioClip;
                AudioCategory BgmCategory = AudioController.NewCategory( "BGM" );
                AudioController.AddToCategory( BgmCategory, clip, AudioId );
                AudioItem item = AudioController.GetAudioItem( AudioId );
                item.DestroyOnLoad = false;
                item.Loop = loop ? AudioItem.LoopMode.On : AudioItem.LoopMode.Off;
                AudioController.PlayMusic( AudioId );
            }
            else
            {
                ResourceLowData.SoundInfo info = LowDataMgr.GetSoundResourceData(id);
                if (info != null)
                {
                    AssetbundleLoader.GetSound(info.soundFile, (System.Action<UnityEngine.Object>)((obj) => {
                        AudioClip clip = obj as AudioClip;
                        AudioCategory BgmCategory = AudioController.NewCategory("BGM");
                        AudioController.AddToCategory(BgmCategory, clip, AudioId);
                        AudioItem item = AudioController.GetAudioItem(AudioId);
                        item.DestroyOnLoad = false;
                        item.Loop = loop ? AudioItem.LoopMode.On : AudioItem.LoopMode.Off;
                        AudioController.PlayMusic(AudioId);
                    }), true);
                }
            }
		}
        else
        {
		    // An id that is already valid plays without reloading, so the loop argument does not
		    // change the existing item.
		    AudioController.PlayMusic( AudioId );
        }
	}

	/// 배경음 : Send <ON ,OFF >
	static uint SelectBgmId;
    static bool SelectNotAssetBundleType;

    /// <summary>
    /// A replay passes no filename or loop flag, so it uses the sound data file and looping. When
    /// id 0 was recorded, true does nothing and false stops "0".
    /// </summary>
    public static void ActiveBgmSound( bool type )
	{
		if( type == true )
		{
			SoundHelper.PlayBgmSound( SelectBgmId, SelectNotAssetBundleType );
		}
		else
		{
			// Stops by the same string id that was used when the clip was registered.
			AudioController.Stop( SelectBgmId.ToString() );
		}
	}

    public static void UIClickSound(uint id)
    {
        SoundHelper.PlaySfxSound(id, 2);
    }

	public static AudioObject PlaySfxSound( uint id , float volume = 1f, bool NotTimeCheck = false, System.Action<AudioObject> CB = null)
	{
		if( PlayerPrefs.GetString(eGameOption.FxSound.ToString()) == "False" )
		{
            return null;
		}

		if( id == 0 ){ return null; }

		string AudioId = id.ToString();

        volume = 1;
        AudioObject _AudioObject = null;
        if (!AudioController.IsValidAudioID(AudioId))
        {
            ResourceLowData.SoundInfo info = LowDataMgr.GetSoundResourceData(id);
            if (info != null)
            {
                // SfxClip is cleared before the load and set again only inside the callback, so it
                // holds the most recently loaded effect clip.
                SfxClip = null;
                // The lambda writes the captured local, so the return value holds the AudioObject
                // only if GetSound runs the callback before it returns. Otherwise the caller gets
                // null and must rely on CB.
                AssetbundleLoader.GetSound(info.soundFile, (System.Action<UnityEngine.Object>)((obj) =>
                {
                    AudioClip clip = obj as AudioClip;
                    AudioCategory SfxCategory = AudioController.NewCategory("SFX");
                    AudioController.AddToCategory(SfxCategory, clip, AudioId);
                    AudioItem item = AudioController.GetAudioItem(AudioId);
                    item.DestroyOnLoad = false;
                    SfxClip = clip;
                    // NotTimeCheck picks CustomPlay instead of Play, and both results go to CB.
                    if (NotTimeCheck == false)
                    {
                        _AudioObject = AudioController.Play(AudioId, volume);
                    }
                    else
                    {
                        _AudioObject = AudioController.CustomPlay(AudioId, volume);
                    }
                    if (CB != null)
                    {
                        CB(_AudioObject);
                    }
                }), true);
            }
        }
        else
        {
            if (NotTimeCheck == false)
            {
                _AudioObject = AudioController.Play(AudioId, volume );
            }
            else
            {
                _AudioObject = AudioController.CustomPlay(AudioId, volume);
            }
            if (CB != null)
            {
                CB(_AudioObject);
            }
        }

        return _AudioObject;
	}

    public static void SetSoundLoad(uint id, System.Action CB = null)
    {
        // CB is invoked on every path, either directly or from the load callback, so a caller
        // waiting on it continues even when nothing is loaded.
        if (id == 0)
        {
            if (CB != null)
            {
                CB();
            }
            return;
        }

        string AudioId = id.ToString();

        if (!AudioController.IsValidAudioID(AudioId))
        {
            ResourceLowData.SoundInfo info = LowDataMgr.GetSoundResourceData(id);
            if (info != null)
            {
                AssetbundleLoader.GetSound(info.soundFile, (System.Action<UnityEngine.Object>)((obj) =>
                {
                    // CB runs before the clip is added to the category, so code inside CB cannot
                    // rely on the id being valid yet.
                    if (CB != null)
                    {
                        CB();
                    }
                    AudioClip clip = obj as AudioClip;
                    AudioCategory SfxCategory = AudioController.NewCategory("SFX");
                    AudioController.AddToCategory(SfxCategory, clip, AudioId);
                }), true);
            }
            else
            {
                if (CB != null)
                {
                    CB();
                }
            }
        }
        else
        {
            if (CB != null)
            {
                CB();
            }
        }
    }

	public static void AllStop()
	{
		AudioController.StopAll();
	}

	public static void StopSount( uint id )
	{
		AudioController.Stop( id.ToString() );
	}
}
