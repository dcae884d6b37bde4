/*
 * Wraps one API connection object and routes incoming JSON messages to handlers keyed by protocol
 * number. A login starts with ConnectAndLogin or ConnectAndWeChatLogin, whose success callback
 * resets the reconnect count and then sends the login. Connection failures go through
 * FailedCallBack into the ReConnect dialog. ReceiveCallback answers heartbeats, starts a fresh
 * login when a message carries code -13002, and otherwise dispatches to the handler registered for
 * the message's protocol. Retries go back through NetHelper.Instance, and several counters are
 * shared with GlobalController.
 */
using System.Collections.Generic;
using System;
using SQ_Amblyopia_DLL;
using libx.Assets;
using Amblyopia;
using Custom;
using UnityEngine;

namespace Scripts.NetWork
{
    //网络请求类
    public class NetClient
    {
        /// <summary>
        /// 网络定期检测
        /// </summary>
        public bool isConnected = false;
        /// <summary>
        /// 心跳
        /// </summary>
        public int heartInterval = 0;
        /// <summary>
        /// Counts reconnect attempts made from the ReConnect dialog. It is reset to 0 whenever a
        /// connect succeeds, and when it reaches 5 the app is shut down.
        /// </summary>
        public int ReconnectTimes = 0;
        /// <summary>
        /// 注册协议方法
        /// </summary>
        Dictionary<int, Action<string>> listenerMapping;

        /// <summary>
        /// Created in the constructor and set to null by Dispose. Every connect, heartbeat reply
        /// and send goes through it.
        /// </summary>
        public SQ_Amblyopia_API API = null;
        private bool mIsNeedToQuit = false;

        /// <summary>
        /// Disconnects before disposing and then drops the reference, so a second Dispose finds API
        /// null and skips the teardown.
        /// </summary>
        public void Dispose()
        {
            mIsNeedToQuit = true;
            if(API != null)
            {
                API.DisConnect();
                API.Dispose();
                API = null;
            }
        }
        public NetClient()
        {
            API = new SQ_Amblyopia_API();
            listenerMapping = new Dictionary<int, Action<string>>();
        }

        public void ReConnect()
        {
            // Shows the reconnect dialog on the main thread. Each confirmation adds one to
            // ReconnectTimes and retries through ConnectToLogin. The confirmation that brings the
            // count to 5 shows a final warning instead, whose callback closes the logger and kills
            // the process. Traced from 0 with every retry failing: clicks one to four retry, and
            // the fifth click ends the app.
            ToolLoom.QueueOnMainThread(() =>
            {
                Debug.Log("网络连接失败！");
                Alert.Instance.ShowReconnect(() =>
                {
                    Debug.Log("Reconnect");
                    ReconnectTimes += 1;
                    if (ReconnectTimes >= 5)
                    {
                        Alert.Instance.ShowWarn("连续多次重连后未能重连成功，系统即将关闭，请检查您的网络或者检查网络连接限制", () =>
                        {
                            LoggerTool.Close();
                            System.Diagnostics.Process.GetCurrentProcess().Kill();
                        });
                        return;
                    }
                    ConnectToLogin();
                });
            });
        }
        public void ConnectToLogin()
        {
            ToolLoom.QueueOnMainThread(() =>
            {
                // With no network reported, it reopens the reconnect dialog only once
                // GlobalController.reConnectTimes is 6 or more; below that this branch does
                // nothing. With a network and a stored UserProfile, it logs in again through
                // NetHelper with the saved account and password, and that path comes back into
                // ConnectAndLogin below.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    if (GlobalController.Instance.reConnectTimes >= 6)
                    {
                        ReConnect();
                        return;
                    }
                }
                else if (GlobalController.Instance.UserProfile != null)
                {
                    NetHelper.Instance.ConnectAndLogin(GlobalController.Instance.UserProfile.szAccounts, GlobalController.Instance.UserProfile.szPassword);
                }
            });
        }
        public void ConnectAndLogin(Action<string, string, string> login,string account,string password,string deviceInfo)
        {
            Debug.Log("Connect to: Host-" + VersionConfig.Config.Host + ",Port-" + VersionConfig.Config.Port);
            // Host and port come from VersionConfig. The success callback resets ReconnectTimes
            // before calling login, which is NetHelper.DoLogin when reached from
            // NetHelper.ConnectAndLogin. Failures go to FailedCallBack and incoming messages to
            // ReceiveCallback.
            API.Connect(VersionConfig.Config.Host, VersionConfig.Config.Port, () =>
            {
                ReconnectTimes = 0;
                login(account, password, deviceInfo);
            },  FailedCallBack,ReceiveCallback);
        }

        public void ConnectAndWeChatLogin(Action<string, string, string, string, string, string, string> login, string openId, string unionId, string nickname, string headImgUrl, string province, string city, string deviceInfo)
        {
            Debug.Log("Connect to: Host-" + VersionConfig.Config.Host + ",Port-" + VersionConfig.Config.Port);
            // Same connect sequence as ConnectAndLogin, but the success callback runs the WeChat
            // login delegate with the seven profile and device arguments.
            API.Connect(VersionConfig.Config.Host, VersionConfig.Config.Port, () =>
            {
                ReconnectTimes = 0;
                login(openId, unionId, nickname, headImgUrl, province, city, deviceInfo);
            }, FailedCallBack, ReceiveCallback);
        }

        public bool RegisterCallBack(int protocol, Action<string> callBack)
        {
            // If the protocol already has a handler, it is left untouched and false is returned,
            // so the first registration wins. To replace a handler, the caller must unregister it
            // first.
            listenerMapping.TryGetValue(protocol, out var action);
            if (action != null)
            {
                Debug.Log("已经存在此回调注册！");
                return false;
            }

            Debug.Log("AddListener:" + protocol);
            listenerMapping.Add(protocol, callBack);
            return true;
        }
        public bool UnRegisterCallBack(int protocol)
        {
            // Logs and returns false when nothing is registered for the protocol.
            listenerMapping.TryGetValue(protocol, out var action);
            if (action != null)
            {
                listenerMapping.Remove(protocol);
                return true;
            }

            Debug.Log("不存在此回调！");
            return false;
        }
        //连接服务器失败回调
        private void FailedCallBack()
        {
            // Routes connection failures into the same dialog flow that ReConnect uses for
            // retries.
            ToolLoom.QueueOnMainThread(() =>
            {
                ReConnect();
            });
        }
        //接受数据回调
        private void ReceiveCallback(string json)
        {
            // Each message is JSON with protocol, code and data. The data part stays a string and
            // is passed on unchanged for the handler to deserialize.
            ModelCallback callback = Newtonsoft.Json.JsonConvert.DeserializeObject<ModelCallback>(json);
            if (callback.protocol > 0)
            {
                Debug.Log("protocol：" + callback.protocol);
                Debug.Log("data：" + callback.data);
            }
            // Protocol 0 is the heartbeat: it clears heartInterval, answers with API.Heart() and
            // returns, so a handler registered for 0 would never run. Negative protocols are not
            // logged above but still reach dispatch.
            if (callback.protocol == 0)
            {
                heartInterval = 0;
                API.Heart();
                return;
            }
            // Code -13002 triggers a fresh login. isReConnect is set and the loading view is shown
            // (NetHelper.ConnectAndLogin hides it again). The message itself is dropped without
            // dispatch.
            if (callback.code == -13002)
            {
                GlobalController.Instance.isReConnect = true;
                GlobalController.Instance.ShowLoading("");
                ConnectToLogin();
                return;
            }
            else if (GlobalController.Instance.isReConnect)
            {
                // The first ordinary message after such a reconnect clears the flag and both
                // reconnect counters. This includes the reConnectTimes value that
                // NetHelper.TimeReConnect increments.
                GlobalController.Instance.isReConnect = false;
                GlobalController.Instance.reConnectTime = 0;
                GlobalController.Instance.reConnectTimes = 0;
            }
            // Handlers run on whichever thread invokes this callback, and every handler registered
            // in these files queues its work onto the main thread. A protocol with no handler is
            // only logged as an error.
            listenerMapping.TryGetValue(callback.protocol, out var action);
            if (action != null)
            {
                action(callback.data);
            }
            else
            {
                Debug.LogError(string.Format("ReceiveCallback no action protocol:{0}", callback.protocol));
            }
        }
    }
}
