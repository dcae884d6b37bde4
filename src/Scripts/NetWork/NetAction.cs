/*
 * Pairs a protocol number with the handler that receives that reply's body as a string. Both
 * values are fixed at construction.
 */
using System;

namespace Scripts.NetWork
{
    //协议号与回调
    public class NetAction
    {
        public int Protocol { get; private set; }
        public Action<string> CallBack { get; private set; }

        public NetAction(int protocol, Action<string> callBack)
        {
            Protocol = protocol;
            CallBack = callBack;
        }
    }
}
