/*
 * Downloads the game's data tables at startup and caches them encrypted on the device. StartLoader
 * creates the Des cipher and the storage folders, then runs the updater check, which sets the
 * action and asset URLs. Only after that is the json file list fetched, and then the asset file
 * list, which trims the json list and starts the per-file downloads. Each file is read from local
 * storage when its stored date matches, or else downloaded and saved; both paths fill
 * LoadedJsonDatas and LoadedProtoDatas and call CheckComplete, which starts EndLoader once the
 * count reaches file_count. The static des field is shared by every save, load and decrypt method,
 * so StartLoader must run before any of them.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using TinyJSON;
using UnityEngine;
using PELVEDEX.Proto.Util;

#endregion

public class JsonLoader : Singleton<JsonLoader>
{
    #region Members

    /// <summary>
    /// Number of files expected after LoadAssetFileCo filters the list; CheckComplete divides
    /// LoadedJsonDatas.Count by it for progress and compares the two to detect completion.
    /// </summary>
    private int file_count;

    /// <summary>
    /// Parsed json file list; LoadAssetFileCo filters it in place and JsonlistDownSet clears it
    /// once every download has been started.
    /// </summary>
    private List<FileListModel> JsonFileList = new List<FileListModel>();

    public List<FileListModel> Assetlist = new List<FileListModel>();

    /// <summary>
    /// Keyed by the local save name (frontname + ".json"); a value is either the text as received
    /// or the decrypted text from storage.
    /// </summary>
    public Dictionary<string, string> LoadedJsonDatas = new Dictionary<string, string>();

    /// <summary>
    /// Raw table bytes read by BinaryLoadTableData, under the same keys as LoadedJsonDatas.
    /// </summary>
    public Dictionary<string, byte[]> LoadedProtoDatas = new Dictionary<string, byte[]>();
    public bool dedubMode = false;

    public string nativeAppSDDataPath = string.Empty;
    private string key = "PLACEHOLDER_KEY_0123456789ABCDEF";
    /// <summary>
    /// Static so the static SaveJsonFile overload can use it; it is null until StartLoader runs.
    /// </summary>
    public static Des des;
    /// <summary>
    /// Every binary table load and save goes through this formatter, so deserialization only
    /// resolves the types that TableDataBinder accepts.
    /// </summary>
    private IFormatter formatter = new BinaryFormatter { Binder = new TableDataBinder() };
    /// <summary>
    /// Set once by CheckComplete, so EndLoader is started only one time.
    /// </summary>
    public bool isLoad = false;
    private Action<float, string> OnProgress;
    /// <summary>
    /// Shared by both list requests in DownLoadAndCheckRoutine; once three retries have been used,
    /// any further failure shows the error popup.
    /// </summary>
    private int retryAuthDownCount;

    #endregion

    #region Public Methods

    /// <summary>
    /// The progress callback is stored for CheckComplete and EndLoader. The list file name is built
    /// inside the auth callback, because DownLoadAndCheckRoutine reads the asset URL that
    /// GetGameServerAuth sets through Auth.SetAssetUrl.
    /// </summary>
    public void StartLoader(Action<float, string> _progress = null)
    {
        des = new Des(key);   // 암/복호화는 Datamanager에 있음

        OnProgress = _progress;

        OrganizeDataStorage();

        new Task(GetGameServerAuth(() => {
            // Example: on the live server with BuildVersion "1.2.0" the request is
            // "file_list_1.2.0.json"; on the test server, or with "9.9.9", it is "file_list.json".
            string name = "file_list";
            if (GameDefine.ServerLiveVersion)
            {
                if (GameDefine.BuildVersion != "9.9.9")
                {
                    name = name + "_" + GameDefine.BuildVersion.ToString();
                }
            }
            name += ".json";
            new Task(DownLoadAndCheckRoutine(name, 1));
        }));
    }

    public void CheckGameServerAuth(Action NextCB)
    {
        new Task(GetGameServerAuth(NextCB));
    }

    /// <summary>
    /// Queries the updater and branches on Code. "0" splits Url into the action and asset URLs and
    /// continues; "1", "2" and "-2" show popups and stop; any other code simply continues. A
    /// request error shows a popup whose button quits the app.
    /// </summary>
    private IEnumerator GetGameServerAuth(Action NextCB)
    {
        string abAddr = "http://test-updater.example:10030/1/updatechecker.aspx?ssn=55&bundleid={0}&market={1}&version={2}&filesetno=0";

        if (GameDefine.ServerLiveVersion)
        {
            abAddr = "http://updater.example:10030/1/updatechecker.aspx?ssn=55&bundleid={0}&market={1}&version={2}&filesetno=0";
        }


        // The market argument is the numeric byte value of MaketType.
        var path = string.Format(abAddr, "com.pelvedex.goldenknights.kr.gl", ((byte) GameDefine.MaketType).ToString(), GameDefine.BuildVersion);
        // A random query value is appended so that each request differs and no cached response is
        // reused.
        var www = new WWW(path + "&?p=" + UnityEngine.Random.Range(0f, uint.MaxValue));

        yield return www;

        if (GameDefine.TestMode)
        {
            Debug.Log(path + " , " + www.isDone + " , " + www.error);
        }

        if (www.isDone)
        {
            if (www.error == null)
            {
                Variant data = JSON.Load(www.text);

                AuthData _AuthData = data.Make<AuthData>();

                switch (_AuthData.Code)
                {
                    case "0":
                        // Url holds two addresses joined by "||". idx is taken before the
                        // separator is removed, so in the stripped string the first idx characters
                        // are the action URL and the rest is the asset URL. Example: "srv||cdn/"
                        // gives idx 3, the action URL "srv" and the asset URL "cdn/". Without
                        // "||", idx is -1 and Substring throws.
                        var idx = _AuthData.Url.IndexOf("||");
                        _AuthData.Url = _AuthData.Url.Replace("||", string.Empty);
                        if (GameDefine.TestMode)
                        {
                            Debug.Log("서버주소 " + _AuthData.Url.Substring(0, idx));
                            if (GameDefine.ServerLiveVersion)
                            {
                                Debug.Log("어셋주소 " + _AuthData.Url.Substring(idx, _AuthData.Url.Length - idx) + GameDefine.BuildVersion + "/");
                            }
                            else
                            {
                                Debug.Log("어셋주소 " + _AuthData.Url.Substring(idx, _AuthData.Url.Length - idx));
                            }
                        }
                        Auth.SetActionUrl(_AuthData.Url.Substring(0, idx));
                        // Only the "9.9.9" build on the test server uses the asset root as it is;
                        // every other case appends the build folder, e.g. "cdn/" + "1.2.0" + "/".
                        if (GameDefine.BuildVersion == "9.9.9" && GameDefine.ServerLiveVersion == false)
                        {
                            Auth.SetAssetUrl(_AuthData.Url.Substring(idx, _AuthData.Url.Length - idx));
                        }
                        else
                        {
                            Auth.SetAssetUrl(_AuthData.Url.Substring(idx, _AuthData.Url.Length - idx) + GameDefine.BuildVersion + "/");

                        }


                        // 게임센터였으며 현재 점검중 심사중이라 확인되면 특정 조건하에에서만 로그인 할수있도록 해줌
                        if (_AuthData.data != null && GameDefine.PlatformType == ePlatformType.GAMECENTER && _AuthData.data.versionStatus == "5")
                        {
                            GameDefine.IOSTest = true;
                        }
                        if (NextCB != null)
                        {
                            NextCB();
                        }

                        break;
                    // NextCB is not called on this branch, nor on the "2" and "-2" branches, so
                    // loading does not continue past the popup.
                    case "1":
                        var popup = Immortal<UIMgr>.instance.OpenStartPopup(_AuthData.Msg,
                            () =>
                            {
                                Application.OpenURL("http://community.example/cafe");
                            },
                            null,
                            "카페 가기");
                        popup.NotClose = true;
                        break;
                    case "2":
                        Immortal<UIMgr>.instance.OpenStartPopup(_AuthData.Msg,
                            () =>
                            {
                                Application.OpenURL(_AuthData.Url);
                            },
                            null, null);
                        break;
                    case "-2":
                        var popup3 = Immortal<UIMgr>.instance.OpenStartPopup("서버와의 연결이 원활하지 않습니다.\n잠시후 다시 접속해주세요", null, null, null);
                        popup3.NotClose = true;
                        break;
                    default:
                        if (NextCB != null)
                        {
                            NextCB();
                        }
                        break;
                }
            }
            else
            {
                Immortal<UIMgr>.instance.OpenStartPopup(GameDefine.ServerErrorMsg,
                    () =>
                    {
                        Application.Quit();
                    },
                    null, null);
            }
        }
        else
        {
            Immortal<UIMgr>.instance.OpenStartPopup(GameDefine.ServerErrorMsg,
                    () =>
                    {
                        Application.Quit();
                    },
                    null, null);
        }
        www.Dispose();
    }

    #endregion

    #region Methods

    ///<summary>데이터 저장 경로를 확인하고 필요한 폴더들을 만듭니다.</summary>
    private void OrganizeDataStorage()
    {
        GetPath();// 경로 재확인후 세이브 경로 저장

        if (!Directory.Exists(nativeAppSDDataPath))
        {
            Directory.CreateDirectory(nativeAppSDDataPath);
        }

        // /json holds the encrypted table files and /jsondatadate holds one file per table with
        // its list date; DownJsonFileCo compares that date to decide whether to download again.
        if (!Directory.Exists(nativeAppSDDataPath + "/json"))
        {
            Directory.CreateDirectory(nativeAppSDDataPath + "/json");
        }
        if (!Directory.Exists(nativeAppSDDataPath))
        {
            Directory.CreateDirectory(nativeAppSDDataPath);
        }
        if (!Directory.Exists(nativeAppSDDataPath + "/datadate"))
        {
            Directory.CreateDirectory(nativeAppSDDataPath + "/datadate");
        }

        if (!Directory.Exists(nativeAppSDDataPath + "/jsondatadate"))
        {
            Directory.CreateDirectory(nativeAppSDDataPath + "/jsondatadate");
        }
    }

    /// <summary>
    /// Rereads the path from NativeManager on every call, so callers such as AllDeleteData get the
    /// current path even before StartLoader has run.
    /// </summary>
    public string GetPath()
    {
        nativeAppSDDataPath = Immortal<NativeManager>.instance.AppSDDataPath;
        return nativeAppSDDataPath;
    }

    /// <summary>
    /// Deleting both cache folders makes the next load download every table again; with assetdel it
    /// also resets PlayerPrefs apart from the preserved keys.
    /// </summary>
    public void AllDeleteData(bool assetdel = false)
    {
        if (Directory.Exists(Singleton<JsonLoader>.instance.GetPath() + "/json/"))
        {
            Directory.Delete(Singleton<JsonLoader>.instance.GetPath() + "/json/", true);
        }
        if (Directory.Exists(Singleton<JsonLoader>.instance.GetPath() + "/jsondatadate/"))
        {
            Directory.Delete(Singleton<JsonLoader>.instance.GetPath() + "/jsondatadate/", true);
        }

        if (assetdel)
        {
            AllDeletePlayerPrefs();
        }
    }

    public static void AllDeletePlayerPrefs()
    {
        // The keys to keep are read before DeleteAll and written back afterwards. A key that was
        // absent comes back as 0 or an empty string, so after this call it exists with that
        // default value.
        var terms = PlayerPrefs.GetInt("Terms");
        var gamelogincheck = PlayerPrefs.GetInt("GameLoginCheck");
        var guestid = PlayerPrefs.GetString("GuestID");
        var lastLoginPlatform = PlayerPrefs.GetString("LastLoginPlatform");
        var createDay = PlayerPrefs.GetInt(Immortal<NetData>.instance.PlatformID + "_CreateDay");

        PlayerPrefs.DeleteAll();

        PlayerPrefs.SetString("NowBuildVersion", "1102");     // 에셋 끝버전 정보 최신화
        PlayerPrefs.SetInt("Terms", terms);
        PlayerPrefs.SetInt("GameLoginCheck", gamelogincheck);
        PlayerPrefs.SetString("GuestID", guestid);
        PlayerPrefs.SetString("LastLoginPlatform", lastLoginPlatform);
        PlayerPrefs.SetInt(Immortal<NetData>.instance.PlatformID + "_CreateDay", createDay);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 다운로드 체크(실시간 에셋서버 기준)
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="requestType"></param>
    /// <returns></returns>
    private IEnumerator DownLoadAndCheckRoutine(string fileName, int requestType)
    {
        // 다운로드 주소
        var downAddr = string.Empty;
        // requestType 1 reads from the json asset root and 2 from the asset root; any other value
        // leaves downAddr empty, so the request uses only fileName.
        switch (requestType)
        {
            case 1:
                downAddr = Auth.GetAssetUrl(ASSETS.json);
                break;
            case 2:
                downAddr = Auth.GetAssetUrl(ASSETS.asset);
                break;
            default:
                Debug.LogWarning("요청불가능한 Type이 입력되었습니다! : " + requestType);
                break;
        }

        yield return null;
        yield return null;

        // 접속걸때마다 (메모리 단위에 저장된 캐쉬를 읽지 말고) 가장 최신파일을 가져오기 위해 경로뒤에 랜덤넘버 추가
        var fullAddr = downAddr + fileName + "?" + DateTime.UtcNow.Millisecond.ToString() + UnityEngine.Random.Range(1, int.MaxValue).ToString() + DateTime.Now.Ticks;

        var www = new WWW(fullAddr);

        yield return www;
        // On error a new coroutine retries with the same arguments while this one falls through;
        // the success check below then does nothing, so only the retry carries the chain forward.
        if (null != www.error)
        {
            if (GameDefine.TestMode)
            {
                Debug.LogWarning("GetAuthVersionCo Load error : " + www.error + " address : " + fullAddr +" | "+ requestType);
            }

            // 3번재 시도 할떄 또 실패하면 연결 실패 확인창 문구가 나오드록 해준다
            if (retryAuthDownCount < 3)
            {
                retryAuthDownCount++;
                new Task(DownLoadAndCheckRoutine(fileName, requestType));
            }
            else
            {
                // After the retries run out, the popup's button kills the process.
                Immortal<UIMgr>.instance.OpenStartPopup(GameDefine.ServerErrorMsg, () => { System.Diagnostics.Process.GetCurrentProcess().Kill(); }, null, null);
            }
        }

        // A type 1 result goes to LoadJsonFileCo, which requests type 2; a type 2 result goes to
        // LoadAssetFileCo, which starts the per-file downloads.
        if (www.isDone && null == www.error)
        {
            switch (requestType)
            {
                case 1:
                    LoadJsonFileCo(www.text);
                    break;
                case 2:
                    LoadAssetFileCo(www.text);
                    break;
                default:
                    break;
            }
        }

        www.Dispose();

        yield break;
    }
    
    /// <summary>
    /// 받아온 json 파일 목록을 읽고 에셋 파일 목록을 요청
    /// </summary>
    /// <param name="text">file_list.json의 내용</param> 
    private void LoadJsonFileCo(string text)
    {
        Variant data = JSON.Load(text);

        // The json list is kept for LoadAssetFileCo to filter, and the same list file name is then
        // requested under the asset URL.
        JsonFileList = data.Make<List<FileListModel>>();

        string name = "file_list";
        if (GameDefine.ServerLiveVersion)
        {
            if (GameDefine.BuildVersion != "9.9.9")
            {
                name = name + "_" + GameDefine.BuildVersion.ToString();
            }
        }
        name += ".json";

        new Task(DownLoadAndCheckRoutine(name, 2));

    }
    
    /// <summary>
    /// 에셋 파일 목록을 읽고 받아야 할 json 파일들의 다운로드를 시작
    /// </summary>
    /// <param name="text">file_list.json의 내용</param> 
    private void LoadAssetFileCo(string text)
    {
        Variant data = JSON.Load(text);

        Assetlist = data.Make<List<FileListModel>>();

        // Keeps only the entries whose filename contains "_Binary" or "AniSoundEventData".
        // RemoveAt shifts the rest left, so i is stepped back to recheck that index: with
        // [A_Binary, B, C], B is removed at 1, i drops to 0 and the next pass checks C at 1.
        for (var i = 0; i < JsonFileList.Count; i++)
        {
            if (JsonFileList[i].filename.Contains("_Binary") || JsonFileList[i].filename.Contains("AniSoundEventData"))
            {

            }
            else
            {
                JsonFileList.RemoveAt(i);
                i--;
            }
        }

        // file_count must be set before any download finishes, because CheckComplete compares
        // against it; setting it before JsonlistDownSet starts guarantees that.
        file_count = JsonFileList.Count;
        new Task(JsonlistDownSet());
    }
    
    /// <summary>
    /// Starts one DownJsonFileCo per entry and waits frame by frame while 20 are running; each
    /// download's callback lowers CallCount. It ends once every download has been started, not
    /// finished; completion is detected in CheckComplete.
    /// </summary>
    private IEnumerator JsonlistDownSet()
    {
        
        List<string> fileNames = new List<string>();
        int CallCount = 0;
        for (var i = 0; i < JsonFileList.Count; i++)
        {
            CallCount++;
            new Task(DownJsonFileCo(JsonFileList[i].frontname, JsonFileList[i].time, JsonFileList[i].filename,
                    () =>
                    {
                        CallCount--;
                    }
                 ));

            while (CallCount >= 20)
            {
                yield return null;
            }
        }
        yield return null;

        JsonFileList.Clear();
        fileNames.Clear();
        yield break;
    }

    /// <summary>
    /// json 파일 다운로드 및 저장
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    private IEnumerator DownJsonFileCo(string filename, string date, string fullname, Action call)
    {
        // The download uses the escaped full file name, while the local copy is saved under
        // frontname + ".json".
        string url = Auth.GetAssetUrl(ASSETS.json);
        url += WWW.EscapeURL(fullname);

        // 불러올곳의 이름
        var savefile = filename + ".json";

        var doSave = true;

        // 파일이 존재하는 경우 저장된 수정날짜를 체크한다.
        if (File.Exists(nativeAppSDDataPath + "/json/" + savefile) && File.Exists(nativeAppSDDataPath + "/jsondatadate/" + savefile))
        {
            var readtext = File.ReadAllText(nativeAppSDDataPath + "/jsondatadate/" + savefile);

            // 같은 버전이면
            if (readtext.CompareTo(date) == 0)
            {
                doSave = false;
                // Reading from storage runs as a separate coroutine, so the callback below fires
                // before that read has finished.
                new Task(BringDataFromStorage(nativeAppSDDataPath + "/json/" + savefile, savefile));
            }
        }

        // 새로 다운받아 저장하고
        if (doSave == true)
        {
            // Retries once per frame until the download succeeds, with no limit.
            while (true)
            {
                var www = new WWW(url);
                yield return www;
                if (www.isDone && null == www.error)
                {
                    //다운로드 완료후 하드에 파일을 쓰고 text변수를 수정
                    if (savefile.Contains("_Proto") || savefile.Contains("_Binary"))
                    {
                        SaveJsonFile(Convert.ToBase64String(www.bytes), nativeAppSDDataPath + "/json/" + savefile, nativeAppSDDataPath + "/jsondatadate/" + savefile, date);
                    }
                    else
                    {
                        SaveJsonFile(www.text, nativeAppSDDataPath + "/json/" + savefile, nativeAppSDDataPath + "/jsondatadate/" + savefile, date);
                    }
                    // Add throws on a duplicate key, so two list entries with the same frontname
                    // fail here.
                    LoadedProtoDatas.Add(savefile, www.bytes);
                    LoadedJsonDatas.Add(savefile, www.text);

                    CheckComplete("게임 준비 중(LOAD)");
                    www.Dispose();

                    break;
                }

                if (GameDefine.TestMode)
                {
                    Debug.Log("Json Down www.error " + savefile);
                }

                www.Dispose();
                yield return null;
            }
        }

        // The callback runs on both paths, so JsonlistDownSet's in-flight count drops either way.
        if (call != null)
        {
            call();
        }

        yield break;
    }

    /// <summary>
    /// 로컬에 저장된 파일을 읽어 데이터에 추가
    /// </summary>
    /// <param name="storagePath"></param>
    /// <param name="filename"></param>
    private IEnumerator BringDataFromStorage(string storagePath, string filename)
	{
		storagePath = WWW.EscapeURL(storagePath);
		storagePath = storagePath.Replace("+", " ");

		var recount = 0;

		while (true)
		{
			var www = new WWW("file:///" + storagePath);
			yield return www;

			if (www.isDone)
			{
				if (www.error != null)
				{
					// Up to five errors are retried; the sixth shows a popup and stops without
					// adding the file, so it is never counted toward file_count.
					recount++;
					if (recount > 5)
					{
						if (GameDefine.TestMode)
						{
							Debug.Log(www.error);
						}
						Immortal<UIMgr>.instance.OpenPopup("Json 파일 로더에 실패하였습니다 " + filename);
						break;
					}
				}
				else
				{
					// json은 암호화 되어있어 비밀키를 거처 돌려받는다.
					if (filename.Contains("_Proto") || filename.Contains("_Binary"))
					{
						LoadedJsonDatas.Add(filename, www.text);
						LoadedProtoDatas.Add(filename, Convert.FromBase64String(des.Decrypt(www.text)));
					}
					else
					{
						LoadedJsonDatas.Add(filename, des.Decrypt(www.text));
					}

					// 파일로딩이 완료되어 데이터에 추가
					CheckComplete("게임 준비 중");

					break;
				}
			}
			www.Dispose();
		}
	}

    /// <summary>
    /// 스트링 파일을 암호화하여 저장하고 날짜 파일도 저장함
    /// </summary>
    /// <param name="text"></param>
    /// <param name="fileName"></param>
    private static void SaveJsonFile(string text, string fileName, string datepath, string date)
	{
		// Only IOException is caught; any other exception propagates to the caller.
		try
		{
			if (File.Exists(fileName))
			{
				File.Delete(fileName);
			}

			using (var outfile = new StreamWriter(fileName))
			{
				outfile.Write(des.Encrypt(text));
			}

			// The date file is written last, so a date is recorded only after the data write has
			// succeeded.
			using (var outfile = new StreamWriter(datepath))
			{
				outfile.Write(date);
			}
		}
		catch (IOException e)
		{
			Debug.LogError(string.Format("SaveJsonFile error : {0} fileName {1} ", e.Message, fileName));
		}
	}

    /// <summary>
    /// Progress is loaded over expected, e.g. 15 of 60 files gives 0.25. isLoad makes sure
    /// completion is handled only once, even if more files report in later.
    /// </summary>
    public void CheckComplete(string str)
    {
        if (OnProgress != null)
        {
            OnProgress(LoadedJsonDatas.Count / (float)file_count, str);
        }

        if (LoadedJsonDatas.Count == file_count && isLoad == false)
        {
            if (OnProgress != null)
            {
                OnProgress(1f, "게임 준비 중");
            }

            isLoad = true;

            new Task(EndLoader());
        }
    }

    /// <summary>
    /// Waits 0.3 seconds, then passes the progress callback on to LowDataMgr.LoadLowDataALL.
    /// </summary>
    private IEnumerator EndLoader()
    {
        yield return new WaitForSeconds(0.3f);
        Immortal<LowDataMgr>.instance.LoadLowDataALL(OnProgress);
    }

    /// <summary>
    /// Writes under AppDataPath rather than the SD data path; filename is appended directly, so it
    /// must begin with any separator it needs. LoadStrFile reads it back.
    /// </summary>
    public void SaveJsonFile(string filename, string data)
    {
        File.WriteAllText(Immortal<NativeManager>.instance.AppDataPath + filename, des.Encrypt(data));
    }

    public string LoadStrFile(string filename)
    {
        if (File.Exists(Immortal<NativeManager>.instance.AppDataPath + filename))
        {
            var data = des.Decrypt(File.ReadAllText(Immortal<NativeManager>.instance.AppDataPath + filename));
            return data;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// An unknown name gives an empty JSONObject instead of null.
    /// </summary>
    public JSONObject LoadJsonFile(string filename)
    {
        if (LoadedJsonDatas.ContainsKey(filename))
        {

            var json_data = LoadedJsonDatas[filename];
            var jsonObj = new JSONObject(json_data);

            return jsonObj;
        }
        else
        {
            return new JSONObject(string.Empty);
        }
    }

    /// <summary>
    /// Only the text dictionary is cleared; LoadedProtoDatas and isLoad keep their values.
    /// </summary>
    public void Clear()
    {
        LoadedJsonDatas.Clear();
    }

    public string LoadTextFile(string filename)
    {
        if (LoadedJsonDatas.ContainsKey(filename))
        {
            var json_data = LoadedJsonDatas[filename];
            return json_data;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException when the name was never loaded; TableDataBinder limits which
    /// types the buffer may contain.
    /// </summary>
    public T BinaryLoadTableData<T>(string filename)
    {
        var buffer = LoadedProtoDatas[filename];

        var input = new MemoryStream(buffer);
        var table = (T)formatter.Deserialize(input);
        input.Close();
        return table;
    }

    /// <summary>
    /// Writes unencrypted into /json with FileMode.Create, replacing any existing file, and writes
    /// no date file.
    /// </summary>
    public void BinarySaveTableData<T>(string filename, T file)
    {
        // jsonfile Svae
        System.IO.Stream fs = new FileStream(
            nativeAppSDDataPath + "/json/" + filename,
            FileMode.Create,
            FileAccess.Write,
            FileShare.None);

        formatter.Serialize(fs, file);

        fs.Close();
    }

    /// <summary>
    /// Filled by Make from the updater response, so the field names must match the response keys.
    /// </summary>
    private class AuthData
    {
        public AuthSubData data = null;
        public string Code = string.Empty;
        public string Url = string.Empty;
        public string Msg = string.Empty;
    }

    private class AuthSubData
    {
        /// <summary>
        /// Defaults to "0" when the response omits the field.
        /// </summary>
        public string versionStatus = "0";
    }

    // Table data holds only the game's own types, primitives and the generic collections; anything else is refused.
    private class TableDataBinder : SerializationBinder
    {
        private readonly Assembly gameAssembly = typeof(JsonLoader).Assembly;

        /// <summary>
        /// Resolves the type by its assembly-qualified name; a type that cannot be resolved or is
        /// refused throws SerializationException, which aborts Deserialize.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            var type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Unexpected type in table data: " + typeName);
            }
            return type;
        }

        /// <summary>
        /// Arrays are checked through their element type, and generics through every argument and
        /// then their definition. Example: List&lt;LoadingInfo&gt; passes, because LoadingInfo is
        /// in the game assembly and List&lt;&gt; is in System.Collections.Generic in the core
        /// library; a type from any other assembly fails.
        /// </summary>
        private bool IsAllowed(Type type)
        {
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                foreach (var arg in type.GetGenericArguments())
                {
                    if (!IsAllowed(arg))
                    {
                        return false;
                    }
                }
                type = type.GetGenericTypeDefinition();
            }
            if (type.Assembly == gameAssembly)
            {
                return true;
            }
            if (type.Assembly != typeof(object).Assembly)
            {
                return false;
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Nullable<>)
                || type.Namespace == "System.Collections.Generic";
        }
    }
    #endregion
}
