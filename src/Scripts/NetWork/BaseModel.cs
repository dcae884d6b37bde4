namespace Scripts.NetWork
{
    /// <summary>
    /// A model keeps its protocol handlers in AddCallBack and hands them to NetHelper in RegisterCallBack.
    /// </summary>
    public class BaseModel
    {
        public virtual void Init()
        {
        }

        public virtual void AddCallBack()
        {
        }

        public virtual void RegisterCallBack()
        {
        }

        public virtual void UnRegisterCallBack()
        {
        }
    }
}
