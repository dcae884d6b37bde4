// Stand-in for xasset's libx.MessageBox (a confirm box built from UI stand-in objects).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace libx
{
    public static class MessageBox
    {
        // Builds the root "MessageBox" with Title, Content, Ok and No; a button calls back (Ok true, No false) and closes the box.
        public static GameObject Show(string title, string content, Action<bool> onComplete, string ok = "确定", string no = "取消")
        {
            var box = new GameObject("MessageBox");
            AddNode(box, "Title").AddComponent<Text>().text = title;
            AddNode(box, "Content").AddComponent<Text>().text = content;
            AddButton(box, "Ok", ok, true, onComplete);
            AddButton(box, "No", no, false, onComplete);
            return box;
        }

        static GameObject AddNode(GameObject parent, string name)
        {
            var node = new GameObject(name);
            node.transform.SetParent(parent.transform, false);
            return node;
        }

        static void AddButton(GameObject box, string name, string label, bool result, Action<bool> onComplete)
        {
            var node = AddNode(box, name);
            AddNode(node, "Text").AddComponent<Text>().text = label;
            node.AddComponent<Button>().onClick.AddListener(() =>
            {
                onComplete?.Invoke(result);
                UnityEngine.Object.Destroy(box);
            });
        }
    }
}
