using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Scripts.Entity;
using UnityEngine;

namespace Amblyopia
{
    public static class Tool
    {
        /// <summary>
        /// Instantiates the prefab "Prefabs/" + path under parent, at the parent's origin and unscaled.
        /// </summary>
        public static GameObject LoadDialog(string path, GameObject parent)
        {
            GameObject dialogObject = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/" + path), parent.transform);
            dialogObject.transform.localPosition = Vector3.zero;
            dialogObject.transform.localScale = Vector3.one;
            return dialogObject;
        }

        /// <summary>
        /// Runs action after the given seconds on MethTool, so it still runs when the caller's object is gone.
        /// </summary>
        public static void AddDelayAction(float seconds, Action action)
        {
            MethTool.Instance.StartCoroutine(DelayAction(seconds, action));
        }

        private static IEnumerator DelayAction(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        /// <summary>
        /// False on the first call of a day, true on later calls that day; the day of the last call is kept
        /// in a file of GlobalController's data folder.
        /// </summary>
        public static bool isSameDay()
        {
            string path = GlobalController.Instance.BaseDataPath + "LastLaunchDay.txt";
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            bool sameDay = File.Exists(path) && File.ReadAllText(path) == today;
            File.WriteAllText(path, today);
            return sameDay;
        }

        public static DateTime GetDateTimeWithSeconds(long seconds)
        {
            return DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;
        }

        /// <summary>
        /// DES (ECB, PKCS7) with the first 8 bytes of key, as Java's "DES" cipher with a DESKeySpec of the key.
        /// </summary>
        public static byte[] Encrypt(string text, string key)
        {
            using (DES des = DES.Create())
            {
                des.Key = Encoding.UTF8.GetBytes(key).AsSpan(0, 8).ToArray();
                return des.EncryptEcb(Encoding.UTF8.GetBytes(text), PaddingMode.PKCS7);
            }
        }

        /// <summary>
        /// The bytes as Java's signed bytes, e.g. 200 becomes -56.
        /// </summary>
        public static int[] GetJavaByteRange(byte[] bytes)
        {
            int[] values = new int[bytes.Length];
            for (int i = 0; i < bytes.Length; i++)
            {
                values[i] = (sbyte)bytes[i];
            }
            return values;
        }

        public static string GetDeviceInfo()
        {
            DeviceInfo deviceInfo = new DeviceInfo();
            deviceInfo.platform = Application.platform.ToString();
            deviceInfo.deviceModel = Environment.OSVersion.ToString();
            deviceInfo.versionInfo = typeof(Tool).Assembly.GetName().Version.ToString();
            return JsonConvert.SerializeObject(deviceInfo);
        }
    }
}
