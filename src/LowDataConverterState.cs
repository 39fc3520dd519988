/*
 * Debug component that loads low data behind a loading panel and, once loading ends, shows
 * on-screen buttons for converter and stage tests. Start sets the static live flag, shows the
 * panel and marks loading as non-asset. It also registers the end callback that sets LoadSuccess
 * and hides the panel, then starts JsonLoader, which reports its progress into the panel. OnGUI
 * draws nothing until LoadSuccess is true. AllConverter runs the converters one at a time and
 * waits for each one to return its file list. It then uploads each JSON file in turn, with a short
 * pause after each.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class LowDataConverterState : MonoBehaviour
{
    private LoadingPanel _LoadingTipPanel;
    bool LoadSuccess = false;
    public static bool LowDataConverterLive = false;
    // Use this for initialization
    void Start()
    {
        LowDataConverterLive = true;

        if (_LoadingTipPanel == null)
            _LoadingTipPanel = ResourceMgr.InstantiateUI("Loading/LoadingPanel").GetComponent<LoadingPanel>();
        _LoadingTipPanel.Show(true);
        Immortal<NativeManager>.instance.SetInformation();
        Immortal<LowDataMgr>.instance.NotAssetLoad = true;
        Immortal<LowDataMgr>.instance.LowdataLoadEndCB = () =>
        {
            LoadSuccess = true;
            _LoadingTipPanel.gameObject.SetActive(false);
        };

        Singleton<JsonLoader>.instance.StartLoader((ratio, desc) =>
        {
            _LoadingTipPanel.SetLoadingInfo(desc, ratio);
        });
    }

    void OnGUI()
    {
        if (!LoadSuccess)
            return;
        if (GUI.Button(new Rect(0, 0, 100, 100), "AllConverter"))
        {
            StartCoroutine(AllConverter());
        }

        // Draws nine buttons labelled 0 to 8, placed 55 pixels apart starting at x=200.
        for (int i = 0; i < 9; i++)
        {
            if (GUI.Button(new Rect(200 + (i * 55), 0, 50, 50), i.ToString()))
            {
                Dictionary<uint, QuestLowData.DataInfo> QDatas = LowDataMgr.GetQuestDatas();
                foreach (var item in QDatas)
                {
                    if (item.Value.questType == 8)
                    {
                        // Button i looks for the flag value (i+1)*100+15, so button 2 matches 315.
                        // The same value is passed to the panel.
                        if (item.Value.flagValue01 == ((i+1)*100)+15)
                        {
                            Action func = () =>
                            {
                            };

                            UIMgr.Open("StageSuccessPanel", (uint)((i+1) *100 + 15), item.Key, func);

                            // Only the first matching quest of type 8 opens the panel.
                            break;
                        }
                    }
                }
            }
        }
    }

    IEnumerator AllConverter()
    {
        yield return null;

        int i = 0;

        bool NextStap;
        List<string> FileNames;
        while (i < Immortal<LowDataMgr>.instance.LowDataConverters.Count)
        {
            NextStap = false;
            FileNames = null;
            Immortal<LowDataMgr>.instance.LowDataConverters[i]((List<string> str) =>
            {
                FileNames = str;
                NextStap = true;
            });

            // Waits one frame at a time until the converter's callback sets the file list and
            // NextStap.
            while (!NextStap)
            {
                yield return null;
            }

            int j = 0;

            while(j < FileNames.Count)
            {
                // Each file is read from the json folder under the app data path, using the name
                // the converter returned.
                string localFileName = Immortal<NativeManager>.instance.AppDataPath + "/json/" + FileNames[j];
                NextStap = false;
                // Waits for the upload to finish and then 0.1 seconds, so the files are sent one
                // after another.
                yield return StartCoroutine(UploadFile(localFileName, FileNames[j]));
                yield return new WaitForSeconds(0.1f);

                ++j;
            }

            ++i;
        }
    }

    IEnumerator UploadFile(string localFileName, string filename)
    {
        // A missing file is only logged, and the loop moves on to the next name.
        if (File.Exists(localFileName))
        {
            WWWForm postForm = new WWWForm();
            byte[] bytes = File.ReadAllBytes(localFileName);
            postForm.AddField("dir", "json");
            postForm.AddField("os", "android");
            // The file bytes are posted as a multipart field named files, together with the dir
            // and os fields.
            postForm.AddBinaryData("files", bytes, filename, "text/plain");
            WWW upload = new WWW("http://resources.example/resource/upload", postForm);
            upload.threadPriority = ThreadPriority.High;
            yield return upload;
            if (upload.error == null)
            {
                Debug.Log("upload done " + filename);
            }
            else
            {
                Debug.Log("Error during upload: " + upload.error);
                Debug.Log("upload fail :" + upload.text);
            }
        }
        else
        {
            Debug.Log("Not File");
            yield return null;
        }

        yield return null;
    } 
}
