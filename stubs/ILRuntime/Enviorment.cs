// Stand-in for ILRuntime's Runtime.Enviorment (AppDomain and its registrations); the hot-fix assembly runs through .NET reflection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.Mono.Cecil.Pdb;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Enviorment
{
    public unsafe delegate StackObject* CLRRedirectionDelegate(ILIntepreter intp, StackObject* esp, IList<object> mStack, CLRMethod method, bool isNewObj);

    public class AppDomain
    {
        readonly List<Assembly> hotFixAssemblies = new List<Assembly>();
        readonly Dictionary<Type, IType> types = new Dictionary<Type, IType>();
        public DelegateManager DelegateManager { get; } = new DelegateManager();
        public Dictionary<Type, CrossBindingAdaptor> CrossBindingAdaptors { get; } = new Dictionary<Type, CrossBindingAdaptor>();
        public Dictionary<Type, ValueTypeBinder> ValueTypeBinders { get; } = new Dictionary<Type, ValueTypeBinder>();
        public Dictionary<MethodBase, CLRRedirectionDelegate> RedirectMap { get; } = new Dictionary<MethodBase, CLRRedirectionDelegate>();

        /// <summary>
        /// symbolReader is only checked for null here. ILRuntime hands it to its Cecil reader to
        /// load the symbols.
        /// </summary>
        public void LoadAssembly(Stream stream, Stream symbol, PdbReaderProvider symbolReader)
        {
            byte[] pdb = symbol != null && symbolReader != null ? ReadAll(symbol) : null;
            hotFixAssemblies.Add(Assembly.Load(ReadAll(stream), pdb != null && pdb.Length > 0 ? pdb : null));
        }

        static byte[] ReadAll(Stream stream)
        {
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            return ms.ToArray();
        }

        // Hot-fix types come from this domain's assemblies (each Assembly.Load(bytes) gets a context of its own), CLR types from the program's.
        public IType GetType(string fullName)
        {
            var t = hotFixAssemblies.Select(a => a.GetType(fullName)).FirstOrDefault(x => x != null)
                ?? AssemblyLoadContext.Default.Assemblies.Select(a => a.GetType(fullName)).FirstOrDefault(x => x != null);
            return t == null ? null : GetType(t);
        }

        public IType GetType(Type t)
        {
            if (!types.TryGetValue(t, out var type))
                types[t] = type = hotFixAssemblies.Contains(t.Assembly) ? new ILType(t, this) : (IType)new CLRType(t, this);
            return type;
        }

        public ILTypeInstance Instantiate(string type, object[] args = null)
        {
            return GetType(type) is ILType t ? new ILTypeInstance(t, args ?? new object[0]) : null;
        }

        public object Invoke(string type, string method, object instance, params object[] p)
        {
            var m = GetType(type)?.GetMethod(method, p?.Length ?? 0);
            return m == null ? null : Invoke(m, instance, p);
        }

        public object Invoke(IMethod m, object instance, params object[] p)
        {
            var target = instance is ILTypeInstance ilInstance ? ilInstance.Target : instance;
            try
            {
                return ((CLRMethod)m).MethodInfo.Invoke(target, p != null && p.Length > 0 ? p : null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public void RegisterCrossBindingAdaptor(CrossBindingAdaptor adaptor) { CrossBindingAdaptors[adaptor.BaseCLRType] = adaptor; }

        public void RegisterValueTypeBinder(Type t, ValueTypeBinder binder)
        {
            binder.CLRType = (CLRType)GetType(t);
            ValueTypeBinders[t] = binder;
            binder.RegisterCLRRedirection(this);
        }

        /// <summary>
        /// Only records func in RedirectMap. The hot-fix code runs as .NET here, so its calls to mi
        /// go straight to mi, whereas ILRuntime's interpreter calls func in their place.
        /// </summary>
        public void RegisterCLRMethodRedirection(MethodBase mi, CLRRedirectionDelegate func)
        {
            if (mi != null) RedirectMap[mi] = func;
        }
    }

    public class DelegateManager
    {
        public List<Type> MethodDelegates { get; } = new List<Type>();
        public Dictionary<Type, Func<Delegate, Delegate>> DelegateConvertors { get; } = new Dictionary<Type, Func<Delegate, Delegate>>();

        /// <summary>
        /// Only records the delegate type. ILRuntime uses these registrations to build adapters for
        /// interpreted methods passed as delegates.
        /// </summary>
        public void RegisterMethodDelegate<T1>() { MethodDelegates.Add(typeof(Action<T1>)); }
        public void RegisterDelegateConvertor<T>(Func<Delegate, Delegate> action) { DelegateConvertors[typeof(T)] = action; }
    }

    public abstract class CrossBindingAdaptor
    {
        public abstract Type BaseCLRType { get; }
        public abstract Type AdaptorType { get; }
        public abstract object CreateCLRInstance(AppDomain appdomain, ILTypeInstance instance);
    }

    public interface CrossBindingAdaptorType { }

    public abstract class ValueTypeBinder
    {
        public CLRType CLRType { get; set; }
        public virtual void RegisterCLRRedirection(AppDomain appdomain) { }
        public abstract unsafe object ToObject(StackObject* esp, IList<object> managedStack);
        public abstract unsafe void CopyValueTypeToStack(object ins, StackObject* ptr, IList<object> mStack);
    }

    public abstract class ValueTypeBinder<T> : ValueTypeBinder where T : struct
    {
        public abstract unsafe void AssignFromStack(ref T ins, StackObject* ptr, IList<object> mStack);
        public abstract unsafe void CopyValueTypeToStack(ref T ins, StackObject* ptr, IList<object> mStack);

        public override unsafe object ToObject(StackObject* esp, IList<object> managedStack)
        {
            var value = new T();
            AssignFromStack(ref value, esp, managedStack);
            return value;
        }

        public override unsafe void CopyValueTypeToStack(object ins, StackObject* ptr, IList<object> mStack)
        {
            var value = (T)ins;
            CopyValueTypeToStack(ref value, ptr, mStack);
        }
    }
}
