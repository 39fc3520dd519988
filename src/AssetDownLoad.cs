/*
 * Brings the locally cached asset files in line with the asset list held by JsonLoader, then
 * builds lookup dictionaries and atlases from them. SetLocaclVersionInfo starts the pass.
 * CompareToLocalVersion sorts entries by kind and queues every file whose local copy or time
 * marker is missing or differs, then asks the player before downloading. Downloads run as
 * coroutines wrapped in Task objects, a limited number at once; each finished file calls
 * AssetbundmgrSet, which refills free slots, reports progress and calls AssetLoadCheck. When the
 * finished count reaches file_count, flagged dictionaries are rebuilt, and AssetLoadUpdate waits
 * for them and the atlases before AssetLoadComplete clears the lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using System.IO;

public class AssetDownLoad : Singleton<AssetDownLoad>
{
    /// <summary>
    /// Set by AssetLoadComplete. While it is true, AssetLoadCheck and AssetLoadComplete do nothing,
    /// so the completion work runs once per instance.
    /// </summary>
    public bool isLoad;
    /// <summary>
    /// Number of files the current pass expects to finish. It is set to the queue length when the
    /// player accepts the download, or to 0 when nothing is queued. AssetLoadCheck proceeds only
    /// once localcount equals it.
    /// </summary>
    int file_count;
    /// <summary>
    /// Files finished in this pass. It counts successful downloads and files found already present
    /// with their marker.
    /// </summary>
    int localcount;

    /// <summary>
    /// Progress callback passed to SetLocaclVersionInfo; it receives a fraction and a status text,
    /// and may be null.
    /// </summary>
    Action<float, string> OnProgress;

    /// <summary>
    /// nativeAppdatapath is the root for the asset files. nativeAppSddatapath is the root for the
    /// datadate time markers and equals nativeAppdatapath except on Android.
    /// </summary>
    public string nativeAppdatapath = string.Empty;
    public string nativeAppSddatapath = string.Empty;

    /// <summary>
    /// Per-kind file names, filled by CompareToLocalVersion without duplicates and handed to the
    /// AssetbundleLoader builders.
    /// </summary>
    public List<string> aniAssetlist = new List<string>();
    public List<string> soundAssetlist = new List<string>();
    public List<string> effectAssetlist = new List<string>();
    public List<string> projecttileAssetlist = new List<string>();
    public List<string> trapAssetlist = new List<string>();
    public List<string> atlasAssetlist = new List<string>();

    public List<string> textureAssetlist = new List<string>();
    public List<string> RMAssetlist = new List<string>();

    /// <summary>
    /// Server file names to download in this pass, in JsonLoader.Assetlist order; NowDownIdx walks
    /// through it.
    /// </summary>
    List<string> assetlist = new List<string>();

    /// <summary>
    /// DownCount is the number of downloads in flight and NowDownIdx the next queue position to
    /// start. A new download starts only while DownCount is at most DownLimitCount.
    /// </summary>
    int DownCount;
    int NowDownIdx;
    private int DownLimitCount = 10;

    /// <summary>
    /// Set when a file of that kind is downloaded, or later by AssetLoadCheck. A true flag means
    /// that kind's dictionary must be rebuilt, and the rebuild callback clears it.
    /// </summary>
    bool NewAniDownload;
    bool NewSoundDownload;
    bool NewEffectDownload;
    bool NewProjectTileDownload;
    bool NewTrapDownload;

    /// <summary>
    /// Totals for the rebuild phase's progress ratio. AssetLoadMaxCount grows by the length of each
    /// kind's list that gets rebuilt.
    /// </summary>
    public float AssetLoadMaxCount;
    public float AssetLoadCount;

    /// <summary>
    /// Last step, called from AssetLoadUpdate. It loads the in-memory assets, then empties every
    /// per-kind list, the download queue and JsonLoader.Assetlist, and calls GameEndPanel.DataLoad.
    /// isLoad is set last, so a second call returns at once.
    /// </summary>
    void AssetLoadComplete()
    {
        if (isLoad)
            return;

        AssetbundleLoader.MemAssetLoad();

        aniAssetlist.Clear();
        soundAssetlist.Clear();
        effectAssetlist.Clear();
        projecttileAssetlist.Clear();
        trapAssetlist.Clear();
        atlasAssetlist.Clear();
        RMAssetlist.Clear();
        assetlist.Clear();
        textureAssetlist.Clear();

        Singleton<JsonLoader>.instance.Assetlist.Clear();

        GameEndPanel.DataLoad();

        isLoad = true;
    }

    /// <summary>
    /// Paths must be set and the asset folder created before CompareToLocalVersion tests files in
    /// it. AssetbundleLoader.Setup runs before any loading the comparison may trigger.
    /// </summary>
    public void SetLocaclVersionInfo(Action<float, string> _progress = null)
    {
        OnProgress = _progress;

        nativeAppdatapath = Immortal<NativeManager>.instance.AppDataPath;
        nativeAppSddatapath = Immortal<NativeManager>.instance.AppSDDataPath;

        if (Application.platform != RuntimePlatform.Android)
            nativeAppSddatapath = Immortal<NativeManager>.instance.AppDataPath;

        if (!Directory.Exists(nativeAppdatapath + "/asset"))
            Directory.CreateDirectory(nativeAppdatapath + "/asset");

        AssetbundleLoader.Setup();


        CompareToLocalVersion();
    }

    /// <summary>
    /// For each JsonLoader.Assetlist entry, records it in its per-kind list and decides whether to
    /// queue it. The local name is frontname.extname; the asset sits under /asset and its time
    /// marker under /datadate. An entry is skipped only when both files exist and the marker text
    /// equals the entry's time. realfilesize sums the lengths of the queued entries.
    /// </summary>
    void CompareToLocalVersion()
    {
        file_count = 0;
        uint realfilesize = 0;

        for (int i = 0; i < Singleton<JsonLoader>.instance.Assetlist.Count; i++)
        {
            file_count++;

            string filename = Singleton<JsonLoader>.instance.Assetlist[i].frontname + "." + Singleton<JsonLoader>.instance.Assetlist[i].extname;
            // An extension not listed below joins no per-kind list, but it is still checked and
            // queued like the rest.
            if (Singleton<JsonLoader>.instance.Assetlist[i].extname == "anim")
            {
                if(!aniAssetlist.Contains(filename))
                    aniAssetlist.Add(filename);
            }
            else if (Singleton<JsonLoader>.instance.Assetlist[i].extname == "sound")
            {
                if (!soundAssetlist.Contains(filename))
                    soundAssetlist.Add(filename);
            }
            else if(Singleton<JsonLoader>.instance.Assetlist[i].extname == "effect")
            {
                if (!effectAssetlist.Contains(filename))
                    effectAssetlist.Add(filename);
            }
            else if (Singleton<JsonLoader>.instance.Assetlist[i].extname == "projecttile")
            {
                if (!projecttileAssetlist.Contains(filename))
                    projecttileAssetlist.Add(filename);
            }
            else if (Singleton<JsonLoader>.instance.Assetlist[i].extname == "trap")
            {
                if (!trapAssetlist.Contains(filename))
                    trapAssetlist.Add(filename);
            }
            else if (Singleton<JsonLoader>.instance.Assetlist[i].extname == "atlas")
            {
                // Atlases are tracked by frontname alone, and this list of base names is what
                // AtlasSet later receives.
                if (!atlasAssetlist.Contains(Singleton<JsonLoader>.instance.Assetlist[i].frontname))
                    atlasAssetlist.Add(Singleton<JsonLoader>.instance.Assetlist[i].frontname);
            }
            else if (Singleton<JsonLoader>.instance.Assetlist[i].extname == "rmcurve")
            {
                if (!RMAssetlist.Contains(filename))
                    RMAssetlist.Add(filename);
            }
            else if (Singleton<JsonLoader>.instance.Assetlist[i].extname == "texture")
            {
                if (!textureAssetlist.Contains(filename))
                    textureAssetlist.Add(filename);
            }






            // These first three branches cover every case where either file is missing. Each
            // queues the entry's server filename, which can differ from the local name built
            // above.
            if (File.Exists(nativeAppdatapath + "/asset/" + filename) && !File.Exists(nativeAppSddatapath + "/datadate/" + filename))
            {
                assetlist.Add(Singleton<JsonLoader>.instance.Assetlist[i].filename);
                realfilesize += (uint)Singleton<JsonLoader>.instance.Assetlist[i].length;
            }else if(!File.Exists(nativeAppdatapath + "/asset/" + filename) && File.Exists(nativeAppSddatapath + "/datadate/" + filename)){
                assetlist.Add(Singleton<JsonLoader>.instance.Assetlist[i].filename);
                realfilesize += (uint)Singleton<JsonLoader>.instance.Assetlist[i].length;
            }else if (!File.Exists(nativeAppdatapath + "/asset/" + filename) && !File.Exists(nativeAppSddatapath + "/datadate/" + filename))
            {
                assetlist.Add(Singleton<JsonLoader>.instance.Assetlist[i].filename);
                realfilesize += (uint)Singleton<JsonLoader>.instance.Assetlist[i].length;
            }
            else if (File.Exists(nativeAppSddatapath + "/datadate/" + filename))
            {
                // Any difference between the stored text and the entry's time forces a download,
                // not only a newer value. Deleting the old asset first stops DownAssetFileCo's
                // existence check from treating it as current.
                string prev = File.ReadAllText(nativeAppSddatapath + "/datadate/" + filename);
                if (prev.CompareTo(Singleton<JsonLoader>.instance.Assetlist[i].time) != 0)
                {
                    if (File.Exists(nativeAppdatapath + "/asset/" + filename))
                        File.Delete(nativeAppdatapath + "/asset/" + filename);

                    assetlist.Add(Singleton<JsonLoader>.instance.Assetlist[i].filename);
                    realfilesize += (uint)Singleton<JsonLoader>.instance.Assetlist[i].length;
                }
            }
            else
            {
                assetlist.Add(Singleton<JsonLoader>.instance.Assetlist[i].filename);
                realfilesize += (uint)Singleton<JsonLoader>.instance.Assetlist[i].length;
            }
        }
        GC.Collect();


        if (assetlist.Count > 0)
        {
            // Integer division to whole megabytes, with a floor of 1. For example, 500,000 bytes
            // gives 0 and is shown as 1, while 3,500,000 gives 3.
            int realmbsize = (int)(realfilesize / 1048576);
            if (realmbsize <= 0)
                realmbsize = 1;

            // Downloads start only from this confirm callback.
            Immortal<UIMgr>.instance.OpenStartPopup("업데이트된 파일이 있습니다.[" + realmbsize + "MB]\n파일을 받으시겠습니까?", () =>
            {
                // file_count now counts only queued files. The loop starts the first batch and
                // advances NowDownIdx, so AssetbundmgrSet continues from the first unstarted
                // entry.
                file_count = this.assetlist.Count;

                foreach (string str in this.assetlist)
                {
                    if (DownCount <= DownLimitCount)
                    {
                        DownCount++;
                        NowDownIdx++;
                        new Task(DownAssetFileCo(str));
                    }
                    else
                        break;
                }

            });

            return;
        }

        // Nothing to fetch: with both counters at 0, AssetLoadCheck goes straight on to the
        // rebuild and load phase.
        file_count = 0;
        localcount = 0;
        AssetLoadCheck();
    }

    /// <summary>
    /// Downloads one queued file, retries after failures, and reports through AssetbundmgrSet. A
    /// server name containing '-' is saved under the part before the first '-' plus its kind's
    /// extension, and the text between that '-' and the next '.' becomes the marker. For example,
    /// name-123.anim is saved as name.anim with marker 123. A name without '-' is saved as is, with
    /// an empty marker.
    /// </summary>
    IEnumerator DownAssetFileCo(string filename, int recount = 0)
    {
        string url = string.Empty;
       
        url = Auth.GetAssetUrl(ASSETS.asset);

        url += WWW.EscapeURL(filename);


        string[] savefiles = filename.Split('-');
        string savefile = string.Empty;
        string realdate = string.Empty;
        if (savefiles.Length > 1)
        {
            // Most kinds are matched by substring, but rmcurve and texture by exact extension, and
            // any other name is saved as .assetbundle. Only anim, sound, effect, projecttile and
            // trap set a rebuild flag.
            if (filename.Contains(".anim"))
            {
                savefile = savefiles[0] + ".anim";
                NewAniDownload = true;
            }
            else if (filename.Contains(".atlas"))
            {
                savefile = savefiles[0] + ".atlas";
            }
            else if (filename.Contains(".sound"))
            {
                savefile = savefiles[0] + ".sound";
                NewSoundDownload = true;
            }
            else if (filename.Contains(".effect"))
            {
                savefile = savefiles[0] + ".effect";
                NewEffectDownload = true;
            }
            else if (filename.Contains(".projecttile"))
            {
                savefile = savefiles[0] + ".projecttile";
                NewProjectTileDownload = true;
            }
            else if (filename.Contains(".trap"))
            {
                savefile = savefiles[0] + ".trap";
                NewTrapDownload = true;
            }
            else if (Path.GetExtension(filename).Equals(".rmcurve"))
            {
                savefile = savefiles[0] + ".rmcurve";
            }
            else if (Path.GetExtension(filename).Equals(".texture"))
            {
                savefile = savefiles[0] + ".texture";
            }
            else
            {
                savefile = savefiles[0] + ".assetbundle";
            }


            if(GameDefine.TestMode)
                Debug.Log("New Item : " + savefile);


            string date = savefiles[1];
            string[] dates = date.Split('.');
            realdate = dates[0];
        }
        else
        {
            savefile = filename;
        }

        // A file already present with a marker counts as done without fetching. It still goes
        // through AssetbundmgrSet, so its slot is freed and progress advances.
        if (File.Exists(nativeAppdatapath + "/asset/" + savefile) && File.Exists(nativeAppdatapath + "/datadate/" + savefile))
        {
            yield return null;
            localcount++;
            // The displayed counts are halved and truncated, so localcount 7 of file_count 20
            // reads 3/10.
            AssetbundmgrSet(filename, "리소스 업데이트 중 입니다(LOAD) " + (int)(localcount * 0.5f) + "/" + (int)(file_count * 0.5f));
            yield break;
        }

        WWW www = new WWW(url);
        yield return www;


        if (www.isDone)
        {
            // On success the file and its marker are written before localcount is passed on, so
            // AssetLoadCheck cannot run ahead of a saved file.
            if (www.error == null && www.bytes != null)
            {
                localcount++;
                SaveAssetFile(www.bytes, nativeAppdatapath + "/asset/" + savefile, nativeAppSddatapath + "/datadate/" + savefile, realdate);
                www.Dispose();

                AssetbundmgrSet(filename, "리소스 업데이트 중 입니다 " + (int)(localcount * 0.5f) + "/" + (int)(file_count * 0.5f));
            }
            else
            {
                if (GameDefine.TestMode)
                    Debug.Log(filename + " Assetbundle Down Error : " + www.error + " , recount : " + recount);
                
                // recount counts retries. Failures at recount 0, 1 and 2 retry after 0.5 s. A
                // failure at recount 3, the fourth attempt, reports the error and shows a popup
                // whose confirm ends the process.
                if (recount > 2)
                {
                    Immortal<NetworkBase>.instance.SendErrorData("어셋번들 다운로드중 에러(카운트초과) >> " + filename, www.error);

                    Immortal<UIMgr>.instance.OpenStartPopup("업데이트중 에러가 발생하였습니다.\n게임을 다시 실행합니다(ERROR -9)", () =>
                    {
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    });
                    www.Dispose();
                }
                else
                {
                    www.Dispose();
                    yield return new WaitForSeconds(0.5f);
                    // The retry runs as a new Task, and DownCount is left unchanged, so the slot
                    // stays held for it.
                    new Task(DownAssetFileCo(filename, ++recount));
                }
            }
        }
        else
        {
            // A request that is not done after the yield follows the same retry and give-up rule.
            if (recount > 2)
            {
                Immortal<NetworkBase>.instance.SendErrorData("어셋번들 다운로드중 에러(카운트초과) >> " + filename, www.error);

                Immortal<UIMgr>.instance.OpenStartPopup("업데이트중 에러가 발생하였습니다.\n게임을 다시 실행합니다(ERROR -9)", () =>
                {
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                });
                www.Dispose();
            }
            else
            {
                www.Dispose();
                yield return new WaitForSeconds(0.5f);
                new Task(DownAssetFileCo(filename, ++recount));
            }
        }
    }

    /// <summary>
    /// FileMode.Create overwrites any existing asset file. The marker is written only after the
    /// asset bytes have been written and the stream closed.
    /// </summary>
    static void SaveAssetFile(byte[] byteData, string fileName, string datepath, string date)
    {
        FileStream fileStream = new FileStream(fileName, FileMode.Create);

        fileStream.Seek(0, System.IO.SeekOrigin.Begin);
        fileStream.Write(byteData, 0, byteData.Length);

        fileStream.Close();


        using (StreamWriter sw = new StreamWriter(datepath))
        {
            sw.Write(date);
        }
    }

    /// <summary>
    /// Called once per finished file. It frees a slot, then starts queued files from NowDownIdx
    /// while DownCount is at most DownLimitCount. Next it reports localcount/file_count (5 of 20
    /// gives 0.25) and lets AssetLoadCheck decide whether the pass is done.
    /// </summary>
    void AssetbundmgrSet(string FileName, string str)
    {
        DownCount--;

        if (DownCount <= DownLimitCount && localcount < assetlist.Count)
        {
            while (true)
            {
                if (DownCount <= DownLimitCount && NowDownIdx < assetlist.Count)
                {
                    DownCount++;

                    new Task(DownAssetFileCo(assetlist[NowDownIdx++]));
                }
                else
                    break;
            }
        }

        if (OnProgress != null)
            OnProgress((float)localcount / file_count, str);


        AssetLoadCheck();
    }

    /// <summary>
    /// Acts only when every expected file is counted and loading has not completed. A kind's
    /// rebuild flag is raised by a download of that kind in this pass, by its
    /// AssetbundleLoader.LoadXDic call returning true, or by a saved PlayerPrefs value of 1.
    /// </summary>
    void AssetLoadCheck()
    {
        if(file_count == localcount && !isLoad)
        {
            if(!NewAniDownload)
                NewAniDownload = AssetbundleLoader.LoadAniDic();
            if (!NewAniDownload)
            {
                if (PlayerPrefs.GetInt("NewAniDownload") == 1)
                    NewAniDownload = true;
            }


            if (!NewSoundDownload)
                NewSoundDownload = AssetbundleLoader.LoadSoundDic();
            if (!NewSoundDownload)
            {
                if (PlayerPrefs.GetInt("NewSoundDownload") == 1)
                    NewSoundDownload = true;
            }

            if (!NewEffectDownload)
                NewEffectDownload = AssetbundleLoader.LoadEffectDic();
            if (!NewEffectDownload)
            {
                if (PlayerPrefs.GetInt("NewEffectDownload") == 1)
                    NewEffectDownload = true;
            }

            if (!NewProjectTileDownload)
                NewProjectTileDownload = AssetbundleLoader.LoadProjectTileDic();
            if (!NewProjectTileDownload)
            {
                if (PlayerPrefs.GetInt("NewProjectTileDownload") == 1)
                    NewProjectTileDownload = true;
            }

            if (!NewTrapDownload)
                NewTrapDownload = AssetbundleLoader.LoadTrapDic();
            if (!NewTrapDownload)
            {
                if (PlayerPrefs.GetInt("NewTrapDownload") == 1)
                    NewTrapDownload = true;
            }



            // The PlayerPrefs flag is set to 1 before the rebuild starts and back to 0 in its
            // callback. A run that stops mid-rebuild therefore leaves 1 behind, and the next
            // AssetLoadCheck rebuilds that kind again.
            if (NewAniDownload)
            {
                AssetLoadMaxCount += this.aniAssetlist.Count;

                PlayerPrefs.SetInt("NewAniDownload", 1);
                new Task(AssetbundleLoader.GetAnim(this.aniAssetlist, this, () =>
                {
                    // The dictionary is stored as TinyJSON text passed through
                    // JsonLoader.des.Encrypt; a plain copy is written only in TestMode.
                    File.WriteAllText(Immortal<NativeManager>.instance.AppDataPath + "/AnimJsonDic.json", JsonLoader.des.Encrypt(TinyJSON.JSON.Dump(AssetbundleLoader.AnimJsonDic)));
                    if (GameDefine.TestMode)
                        File.WriteAllText(Immortal<NativeManager>.instance.AppDataPath + "/AnimJsonDic_s.json", TinyJSON.JSON.Dump(AssetbundleLoader.AnimJsonDic));

                    NewAniDownload = false;

                    PlayerPrefs.SetInt("NewAniDownload", 0);
                }));
            }

            if (NewSoundDownload)
            {
                AssetLoadMaxCount += this.soundAssetlist.Count;

                PlayerPrefs.SetInt("NewSoundDownload", 1);

                new Task(AssetbundleLoader.GetSound(this.soundAssetlist, this, () =>
                {
                    File.WriteAllText(Immortal<NativeManager>.instance.AppDataPath + "/SoundJsonDic.json", JsonLoader.des.Encrypt(TinyJSON.JSON.Dump(AssetbundleLoader.SoundJsonDic)));
                    if (GameDefine.TestMode)
                        File.WriteAllText(Immortal<NativeManager>.instance.AppDataPath + "/SoundJsonDic_s.json", TinyJSON.JSON.Dump(AssetbundleLoader.SoundJsonDic));

                    NewSoundDownload = false;

                    PlayerPrefs.SetInt("NewSoundDownload", 0);
                }));
            }

            if (NewEffectDownload)
            {
                AssetLoadMaxCount += this.effectAssetlist.Count;

                PlayerPrefs.SetInt("NewEffectDownload", 1);

                new Task(AssetbundleLoader.GetEffect(this.effectAssetlist, this, () =>
                {
                    File.WriteAllText(Immortal<NativeManager>.instance.AppDataPath + "/EffectJsonDic.json", JsonLoader.des.Encrypt(TinyJSON.JSON.Dump(AssetbundleLoader.EffectJsonDic)));
                    if (GameDefine.TestMode)
                        File.WriteAllText(Immortal<NativeManager>.instance.AppDataPath + "/EffectJsonDic_s.json", TinyJSON.JSON.Dump(AssetbundleLoader.EffectJsonDic));

                    NewEffectDownload = false;

                    PlayerPrefs.SetInt("NewEffectDownload", 0);
                }));
            }

            if (NewProjectTileDownload)
            {
                AssetLoadMaxCount += this.projecttileAssetlist.Count;

                PlayerPrefs.SetInt("NewProjectTileDownload", 1);

                new Task(AssetbundleLoader.GetProjectTile(this.projecttileAssetlist, this, () =>
                {
                    // The projectile and trap dictionaries get no plain TestMode copy.
                    File.WriteAllText(Immortal<NativeManager>.instance.AppDataPath + "/ProjectTileJsonDic.json", JsonLoader.des.Encrypt(TinyJSON.JSON.Dump(AssetbundleLoader.ProjectTileJsonDic)));

                    NewProjectTileDownload = false;

                    PlayerPrefs.SetInt("NewProjectTileDownload", 0);
                }));
            }

            if (NewTrapDownload)
            {
                AssetLoadMaxCount += this.trapAssetlist.Count;

                PlayerPrefs.SetInt("NewTrapDownload", 1);

                new Task(AssetbundleLoader.GetTrap(this.trapAssetlist, this, () =>
                {
                    File.WriteAllText(Immortal<NativeManager>.instance.AppDataPath + "/TrapJsonDic.json", JsonLoader.des.Encrypt(TinyJSON.JSON.Dump(AssetbundleLoader.TrapJsonDic)));

                    NewTrapDownload = false;

                    PlayerPrefs.SetInt("NewTrapDownload", 0);
                }));
            }

            // AssetLoadUpdate is started even when no kind is flagged, and in that case it moves
            // straight on to the atlases.
            new Task(AssetLoadUpdate());
        }
    }


    /// <summary>
    /// Waits, one frame at a time, until every rebuild callback has cleared its flag. Then it
    /// builds the atlases and polls AssetbundleLoader.atlasDone before calling AssetLoadComplete.
    /// AssetLoad records whether any rebuild was running at the start, so the prefs saves and the
    /// rebuild progress text happen only in that case.
    /// </summary>
    IEnumerator AssetLoadUpdate()
    {
        bool AssetLoad = NewProjectTileDownload || NewAniDownload || NewEffectDownload || NewSoundDownload || NewTrapDownload;
        if (AssetLoad)
            PlayerPrefs.Save();


        while (true)
        {
            if (AssetLoad && OnProgress != null)
                OnProgress(AssetLoadCount / AssetLoadMaxCount, "데이터 최적화중..(처음 1회만 진행합니다)");


            if (!NewProjectTileDownload &&
                !NewAniDownload &&
                !NewEffectDownload &&
                !NewSoundDownload &&
                !NewTrapDownload)
                break;

            yield return null;
        }

        if (AssetLoad)
        {
            // After a short wait, saves the prefs again so that the cleared flags persist.
            yield return new WaitForSeconds(0.5f);
            PlayerPrefs.Save();
        }


        new Task(AssetbundleLoader.AtlasSet(atlasAssetlist));
        while (true)
        {
            if (AssetbundleLoader.atlasDone)
                break;

            yield return null;
        }

        yield return null;
        AssetLoadComplete();
    }

}
