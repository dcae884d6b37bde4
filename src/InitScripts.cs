/*
 * Loads a hot-fix assembly into an ILRuntime AppDomain at startup and bridges it to Unity. Start
 * builds the base path from VersionConfig and starts a coroutine that downloads the DLL and PDB,
 * checks the DLL's SHA-256 against the configured value, and loads both. It then registers
 * adaptors, delegate converters and AddComponent/GetComponent redirections before calling Init on
 * the hot-fix entry class. The streams stay open until OnDestroy closes them. OnGameCheck calls
 * into the script side and needs the load to have finished first.
 */
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Enviorment;
using System.IO;
using UnityEngine;
using System.Collections;
using ILRuntime.Mono.Cecil.Pdb;
using ILRuntime.Runtime.Stack;
using System.Collections.Generic;
using ILRuntime.CLR.Method;
using UnityEngine.Events;
using System;
using ILRuntime.CLR.TypeSystem;
using System.Security.Cryptography;

public class StartWithILRuntime : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so Instance is null until this component has started.
    /// </summary>
    static StartWithILRuntime instance;
    MemoryStream dllStream;
    MemoryStream pdbStream;
    string dllPath;
    ILRuntime.Runtime.Enviorment.AppDomain appdomain;

    public static StartWithILRuntime Instance { get => instance; }
    private void Start()
    {
        instance = this;

        dllPath = VersionConfig.Config.HotFixUrl + "StreamingAssets";
        StartCoroutine(LoadHotFixAssembly());
    }

    IEnumerator LoadHotFixAssembly()
    {
        //首先实例化ILRuntime的AppDomain，AppDomain是一个应用程序域，每个AppDomain都是一个独立的沙盒
        appdomain = new ILRuntime.Runtime.Enviorment.AppDomain();
        // Each download is polled once per frame until done; an error is only logged, and the code
        // goes on with whatever bytes were received.
        WWW www = new WWW(dllPath + "/HotFix.dll");
        while (!www.isDone)
            yield return null;
        if (!string.IsNullOrEmpty(www.error))
            UnityEngine.Debug.LogError(www.error);
        byte[] dll = www.bytes;
        www.Dispose();

        www = new WWW(dllPath + "/HotFix.pdb");
        while (!www.isDone)
            yield return null;
        if (!string.IsNullOrEmpty(www.error))
            UnityEngine.Debug.LogError(www.error);
        byte[] pdb = www.bytes;
        www.Dispose();
        // 只加载与配置中SHA-256一致的热更DLL
        if (!string.Equals(Convert.ToHexString(SHA256.HashData(dll)), VersionConfig.Config.HotFixSha256, StringComparison.OrdinalIgnoreCase))
        {
            // Reached when the hex SHA-256 of the downloaded DLL differs from HotFixSha256,
            // ignoring case; the coroutine stops before any stream is created or anything is
            // loaded.
            UnityEngine.Debug.LogError("热更DLL校验失败");
            yield break;
        }
        // The streams are kept in fields rather than disposed here; OnDestroy closes them.
        dllStream = new MemoryStream(dll);
        pdbStream = new MemoryStream(pdb);
        try
        {
            // Any exception from loading is caught and logged, and all the setup steps below are
            // skipped.
            appdomain.LoadAssembly(dllStream, pdbStream, new PdbReaderProvider());
        }
        catch
        {
            UnityEngine.Debug.LogError("加载热更DLL失败，请确保已经通过VS打开Assets/Samples/ILRuntime/1.6/Demo/HotFix_Project/HotFix.sln编译过热更DLL");
            yield break;
        }

        // Adaptors, delegates and redirections are registered before OnHotFixLoaded runs script
        // code that may rely on them.
        InitializeILRuntime();
        RegistDelegate();
        OnHotFixLoaded();
    }

    void OnDestroy()
    {
        dllStream?.Close();
        pdbStream?.Close();
    }

    void InitializeILRuntime()
    {
        // Registers the cross-binding adaptor used for script-side MonoBehaviours and a value-type
        // binder for Vector3.
        appdomain.RegisterCrossBindingAdaptor(new MonoBehaviourAdapter());

        appdomain.RegisterValueTypeBinder(typeof(Vector3), new Vector3Binder());
    }

    void OnHotFixLoaded()
    {
        // Creates an instance of the entry class with no constructor arguments, then calls its
        // Init method on that instance.
        object obj = appdomain.Instantiate("HotFix.Insects.InitComponent_Insects", null);

        appdomain.Invoke("HotFix.Insects.InitComponent_Insects", "Init", obj);
    }

    public void OnGameCheck(int typeid)
    {
        // Passes null as the instance, so OnGameCheck is invoked as a static method with typeid as
        // its only argument.
        appdomain.Invoke("HotFix.Insects.InitComponent_Insects", "OnGameCheck", null, typeid);
    }


    unsafe void RegistDelegate()
    {
        appdomain.DelegateManager.RegisterMethodDelegate<Boolean>();
        // The converters wrap script-side Action delegates in UnityAction so they can be added as
        // UnityEvent listeners; the bool form needs its Action<bool> registered first.
        appdomain.DelegateManager.RegisterDelegateConvertor<UnityEngine.Events.UnityAction<Boolean>>((action) =>
        {
            return new UnityEngine.Events.UnityAction<Boolean>((_bool) =>
            {
                ((Action<Boolean>)action)(_bool);
            });
        });

        appdomain.DelegateManager.RegisterDelegateConvertor<UnityEngine.Events.UnityAction>((action) =>
        {
            return new UnityEngine.Events.UnityAction(() =>
            {
                ((Action)action)();
            });
        });

        // Scans every public GameObject method and redirects only the AddComponent and
        // GetComponent overloads that take one type argument.
        foreach (var t in typeof(GameObject).GetMethods())
        {
            if (t.Name == "AddComponent")
            {
                if (t.GetGenericArguments().Length == 1)
                {
                    appdomain.RegisterCLRMethodRedirection(t, AddComponent);
                }
            }
            else if (t.Name == "GetComponent")
            {
                if (t.GetGenericArguments().Length == 1)
                {
                    appdomain.RegisterCLRMethodRedirection(t, GetComponent);
                }
            }
        }
    }


    unsafe void SetupCLRRedirection()
    {
        var arr = typeof(GameObject).GetMethods();
        foreach (var i in arr)
        {
            if (i.Name == "AddComponent")
            {
                if (i.GetGenericArguments().Length == 1)
                {
                    appdomain.RegisterCLRMethodRedirection(i, AddComponent);
                }
            }
        }
    }

    unsafe void SetupCLRRedirection2()
    {
        var arr = typeof(GameObject).GetMethods();
        foreach (var i in arr)
        {
            if (i.Name == "GetComponent")
            {
                if (i.GetGenericArguments().Length == 1)
                {
                    appdomain.RegisterCLRMethodRedirection(i, GetComponent);
                }
            }
        }
    }

    /// <summary>
    /// Searches this object's own adaptor components for one whose script instance has exactly the
    /// given type; returns null when none matches.
    /// </summary>
    MonoBehaviourAdapter.Adaptor GetComponent(ILType type)
    {
        foreach (var i in GetComponents<MonoBehaviourAdapter.Adaptor>())
        {
            if (i.ILInstance != null)
            {
                if (i.ILInstance.Type == type)
                {
                    return i;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Redirect target for GameObject.AddComponent&lt;T&gt;: the GameObject arrives in the top
    /// stack slot, is read and freed, and the result is pushed back into that same slot.
    /// </summary>
    unsafe static StackObject* AddComponent(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
    {
        ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
        //CLR重定向的说明请看相关文档和教程，这里不多做解释
        var ptr = __esp - 1;
        //成员方法的第一个参数为this
        UnityEngine.GameObject instance = StackObject.ToObject(ptr, __domain, __mStack) as UnityEngine.GameObject;
        if (instance == null)
            throw new System.NullReferenceException();
        __intp.Free(ptr);

        var genericArgument = __method.GenericArguments;
        //AddComponent应该有且只有1个泛型参数
        if (genericArgument != null && genericArgument.Length == 1)
        {
            var type = genericArgument[0];
            object res;
            if (type is CLRType)
            {
                //Unity主工程的类不需要任何特殊处理，直接调用Unity接口
                res = instance.AddComponent(type.TypeForCLR);
            }
            else
            {
                //热更DLL内的类型比较麻烦。首先我们得自己手动创建实例
                var ilInstance = new ILTypeInstance(type as ILType, false);//手动创建实例是因为默认方式会new MonoBehaviour，这在原生接口里不允许
                ////接下来创建Adapter实例
                var clrInstance = instance.AddComponent<MonoBehaviourAdapter.Adaptor>();
                //unity创建的实例并没有热更DLL里面的实例，所以需要手动赋值
                clrInstance.ILInstance = ilInstance;
                // The adaptor and the script instance are linked both ways, and the adaptor gets
                // the domain it runs in.
                clrInstance.AppDomain = __domain;

                ////这个实例默认创建的CLRInstance不是通过AddComponent出来的有效实例，所以得手动替换
                ilInstance.CLRInstance = clrInstance;

                res = clrInstance.ILInstance;//交给ILRuntime的实例应该为ILInstance

                clrInstance.Awake();//因为Unity其实最终调的是Awake而不是构造函数，所以这里不调用ILInstance的构造函数，而是调用Adapter的Awake
            }

            // Pushing at ptr reuses the consumed this slot, so the call leaves exactly one value
            // on the stack.
            return ILIntepreter.PushObject(ptr, __mStack, res);
        }

        // Without exactly one generic argument nothing is pushed and the original __esp is
        // returned.
        return __esp;
    }

    /// <summary>
    /// Redirect target for GameObject.GetComponent&lt;T&gt;, with the same stack handling as
    /// AddComponent.
    /// </summary>
    unsafe static StackObject* GetComponent(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
    {
        ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
        var ptr = __esp - 1;
        //成员方法的第一个参数为this
        UnityEngine.GameObject instance = StackObject.ToObject(ptr, __domain, __mStack) as UnityEngine.GameObject;
        if (instance == null)
            throw new System.NullReferenceException();
        __intp.Free(ptr);

        var genericArgument = __method.GenericArguments;
        //GetComponent应该有且只有1个泛型参数
        if (genericArgument != null && genericArgument.Length == 1)
        {
            var type = genericArgument[0];
            object res = null;
            if (type is CLRType)
            {
                //Unity主工程的类不需要任何特殊处理，直接调用Unity接口
                res = instance.GetComponent(type.TypeForCLR);
            }
            else
            {
                //因为所有DLL里面的MonoBehaviour实际都是这个Component，所以我们只能全取出来遍历查找
                var clrInstances = instance.GetComponents<MonoBehaviourAdapter.Adaptor>();
                // Takes the first adaptor whose script type equals T; if none matches, res stays
                // null and null is pushed.
                for (int i = 0; i < clrInstances.Length; i++)
                {
                    var clrInstance = clrInstances[i];
                    if (clrInstance.ILInstance != null)
                    {
                        if (clrInstance.ILInstance.Type == type)
                        {
                            res = clrInstance.ILInstance;//交给ILRuntime的实例应该为ILInstance
                            break;
                        }
                    }
                }
            }
            return ILIntepreter.PushObject(ptr, __mStack, res);
        }

        return __esp;
    }

}
