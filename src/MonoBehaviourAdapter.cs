using System;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using UnityEngine;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

/// <summary>
/// Lets hot-fix classes derive MonoBehaviour: the engine holds an Adaptor, which passes its messages on to the
/// hot-fix instance.
/// </summary>
public class MonoBehaviourAdapter : CrossBindingAdaptor
{
    public override Type BaseCLRType
    {
        get { return typeof(MonoBehaviour); }
    }

    public override Type AdaptorType
    {
        get { return typeof(Adaptor); }
    }

    public override object CreateCLRInstance(AppDomain appdomain, ILTypeInstance instance)
    {
        return new Adaptor(appdomain, instance);
    }

    public class Adaptor : MonoBehaviour, CrossBindingAdaptorType
    {
        public ILTypeInstance ILInstance { get; set; }
        public AppDomain AppDomain { get; set; }

        public Adaptor()
        {
        }

        public Adaptor(AppDomain appdomain, ILTypeInstance instance)
        {
            AppDomain = appdomain;
            ILInstance = instance;
        }

        // AddComponent runs Awake before ILInstance is set; the redirection calls it again once it is.
        public void Awake()
        {
            InvokeIL("Awake");
        }

        void Start()
        {
            InvokeIL("Start");
        }

        void Update()
        {
            InvokeIL("Update");
        }

        private void InvokeIL(string methodName)
        {
            if (ILInstance == null)
            {
                return;
            }
            IMethod method = ILInstance.Type.GetMethod(methodName, 0);
            if (method != null)
            {
                AppDomain.Invoke(method, ILInstance, null);
            }
        }
    }
}
