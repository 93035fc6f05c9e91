/*
 * Persistent singleton that picks the ad configuration whose name matches the app's bundle id. On
 * mobile it overwrites that configuration's ids from a downloaded JSON file, initialises ToponApi,
 * and then requests a rewarded video every second. PlayAdVideo shows a ready video, or otherwise
 * requests one and fires the reward callback straight away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniGame;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

public class ToponCtrl : MonoBehaviour
{
    public static ToponCtrl Ins { get; private set; }

    private ToponConfig _useConfig;
    public ToponConfig[] configs;

    private ToponApi _toponApi;

    public Action RewardCallback
    {
        get => _toponApi.RewardCallback;
        // The setter adds with +=, so each assignment appends a handler instead of replacing
        // earlier ones, and the getter returns the combined delegate.
        set => _toponApi.RewardCallback += value;
    }

    private void Awake()
    {
        Ins = this;

        // Kept across scene loads so that Ins stays valid.
        DontDestroyOnLoad(gameObject);

        _toponApi = new ToponApi();
        string bundleId = Application.identifier;
        // If no config name equals the bundle id, _useConfig stays unassigned.
        foreach (var config in configs)
        {
            if (config.name == bundleId)
            {
                Debug.Log("找到Topon本地配置:" + config.name);
                _useConfig = config;
                break;
            }
        }

        if (IsAdApplicationPlatform())
        {
            StartCoroutine(InitAds());
        }
    }

    public bool IsAdApplicationPlatform()
    {
        // In the editor and on other platforms, neither the download nor Init runs.
        return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }

    IEnumerator InitAds()
    {
        UnityWebRequest webRequest =
            UnityWebRequest.Get("https://game.res.example/unityconfig/" + Application.identifier + ".json");
        yield return webRequest.SendWebRequest();
        // A failed request or parse is only logged, and Init still runs afterwards with the
        // locally selected values.
        try
        {
            if (webRequest.isDone && webRequest.result == UnityWebRequest.Result.Success)
            {
                Debug.Log("origin http: config received");
                var config = JsonConvert.DeserializeObject<ToponConfig>(webRequest.downloadHandler.text);
                // Only these five fields are copied from the download onto the selected config.
                _useConfig.appId = config.appId;
                _useConfig.appKey = config.appKey;
                _useConfig.rewardVideoId = config.rewardVideoId;
                _useConfig.bannerId = config.bannerId;
                _useConfig.enable = config.enable;
                Debug.Log("object text: enable=" + config.enable);
            }
            else
            {
                Debug.LogError(webRequest.error);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }

        webRequest.Dispose();
        _toponApi.Init(_useConfig);
        // The while(true) loop runs for the life of this object, calling LoadVideo once per
        // second.
        StartCoroutine(AlwaysLoadVideo());
    }


    public IEnumerator AlwaysLoadVideo()
    {
        while (true)
        {
            _toponApi.LoadVideo();
            yield return new WaitForSeconds(1);
        }
    }

    public void PlayAdVideo()
    {
        if (_toponApi.HasVideoAdReady())
        {
            _toponApi.ShowVideo();
        }
        else
        {
            // A load is requested so a video may be ready next time.
            _toponApi.LoadVideo();
            //没有广告也算看完视频 不然不给钱用户会骂街
            RewardCallback.Invoke();
        }
    }
}
