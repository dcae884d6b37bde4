// Stand-in for ILRuntime's CLR.TypeSystem (IType, CLRType, ILType) and CLR.Method (IMethod, CLRMethod), over System.Reflection.
using System;
using System.Linq;
using System.Reflection;
using ILRuntime.CLR.Method;

namespace ILRuntime.CLR.TypeSystem
{
    public interface IType
    {
        Type TypeForCLR { get; }
        IMethod GetMethod(string name, int paramCount);
    }

    public abstract class ReflectedType : IType
    {
        readonly Runtime.Enviorment.AppDomain appdomain;
        public Type TypeForCLR { get; }

        protected ReflectedType(Type type, Runtime.Enviorment.AppDomain domain)
        {
            TypeForCLR = type;
            appdomain = domain;
        }

        public IMethod GetMethod(string name, int paramCount)
        {
            var flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            var m = TypeForCLR.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == paramCount);
            // Even for an ILType this stub returns a reflection CLRMethod, whereas ILRuntime's
            // ILType gives an interpreted ILMethod.
            return m == null ? null : new CLRMethod(m, appdomain);
        }
    }

    public class CLRType : ReflectedType
    {
        public CLRType(Type type, Runtime.Enviorment.AppDomain domain) : base(type, domain) { }
    }

    public class ILType : ReflectedType
    {
        public ILType(Type type, Runtime.Enviorment.AppDomain domain) : base(type, domain) { }
    }
}

namespace ILRuntime.CLR.Method
{
    using ILRuntime.CLR.TypeSystem;

    /// <summary>
    /// Empty here, unlike ILRuntime's IMethod, which declares members such as Name.
    /// </summary>
    public interface IMethod { }

    public class CLRMethod : IMethod
    {
        public MethodInfo MethodInfo { get; }
        public IType[] GenericArguments { get; }

        public CLRMethod(MethodInfo method, Runtime.Enviorment.AppDomain domain)
        {
            MethodInfo = method;
            GenericArguments = method.IsGenericMethod ? method.GetGenericArguments().Select(t => domain.GetType(t)).ToArray() : null;
        }
    }
}
