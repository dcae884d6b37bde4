using System.Collections.Generic;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using UnityEngine;

/// <summary>
/// Keeps Vector3 on the interpreter's stack as three floats (x, y, z in consecutive slots below ptr).
/// </summary>
public unsafe class Vector3Binder : ValueTypeBinder<Vector3>
{
    public override void AssignFromStack(ref Vector3 ins, StackObject* ptr, IList<object> mStack)
    {
        ins.x = *(float*)&ILIntepreter.Minus(ptr, 1)->Value;
        ins.y = *(float*)&ILIntepreter.Minus(ptr, 2)->Value;
        ins.z = *(float*)&ILIntepreter.Minus(ptr, 3)->Value;
    }

    public override void CopyValueTypeToStack(ref Vector3 ins, StackObject* ptr, IList<object> mStack)
    {
        *(float*)&ILIntepreter.Minus(ptr, 1)->Value = ins.x;
        *(float*)&ILIntepreter.Minus(ptr, 2)->Value = ins.y;
        *(float*)&ILIntepreter.Minus(ptr, 3)->Value = ins.z;
    }
}
