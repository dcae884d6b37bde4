// Stand-in for ILRuntime's Runtime.Intepreter (ILIntepreter, ILTypeInstance) and Runtime.Stack (StackObject).
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Stack
{
    public enum ObjectTypes { Null, Integer, Long, Float, Double, Object }

    // One slot of the evaluation stack: numbers in Value/ValueLow, objects as an index into the managed stack.
    public struct StackObject
    {
        public ObjectTypes ObjectType;
        public int Value;
        public int ValueLow;

        public static unsafe object ToObject(StackObject* esp, Runtime.Enviorment.AppDomain appdomain, IList<object> mStack)
        {
            switch (esp->ObjectType)
            {
                case ObjectTypes.Integer: return esp->Value;
                case ObjectTypes.Long: return *(long*)&esp->Value;
                case ObjectTypes.Float: return *(float*)&esp->Value;
                case ObjectTypes.Double: return *(double*)&esp->Value;
                case ObjectTypes.Object: return mStack[esp->Value];
                default: return null;
            }
        }
    }
}

namespace ILRuntime.Runtime.Intepreter
{
    public class ILIntepreter
    {
        readonly IList<object> managedStack;
        public Runtime.Enviorment.AppDomain AppDomain { get; }

        public ILIntepreter(Runtime.Enviorment.AppDomain domain, IList<object> mStack)
        {
            AppDomain = domain;
            managedStack = mStack;
        }

        public static unsafe StackObject* Minus(StackObject* a, int b) { return a - b; }

        public unsafe void Free(StackObject* esp)
        {
            if (esp->ObjectType == ObjectTypes.Object && esp->Value < managedStack.Count) managedStack[esp->Value] = null;
            esp->ObjectType = ObjectTypes.Null;
        }

        public static unsafe StackObject* PushObject(StackObject* esp, IList<object> mStack, object obj)
        {
            if (obj == null)
                esp->ObjectType = ObjectTypes.Null;
            else
            {
                esp->ObjectType = ObjectTypes.Object;
                esp->Value = mStack.Count;
                mStack.Add(obj);
            }
            return esp + 1;
        }
    }

    // An instance of a hot-fix type: Target is the .NET object the hot-fix code runs on.
    public class ILTypeInstance
    {
        object target;
        public ILType Type { get; }
        public object CLRInstance { get; set; }

        /// <summary>
        /// Here the type's .NET constructor runs with no arguments: at once when
        /// initializeCLRInstance is true, or on first use of Target when false. ILRuntime's
        /// constructor only sets up the instance's field storage and runs no constructor of the
        /// type.
        /// </summary>
        public ILTypeInstance(ILType type, bool initializeCLRInstance = true) : this(type, initializeCLRInstance ? new object[0] : null) { }

        internal ILTypeInstance(ILType type, object[] args)
        {
            Type = type;
            if (args != null) CLRInstance = target = Create(args);
        }

        internal object Target => target ??= Create(new object[0]);

        object Create(object[] args)
        {
            return Activator.CreateInstance(Type.TypeForCLR, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
        }
    }
}
