using System;
using System.Reflection;
using PWID.Enumerations;
using PWID.Interfaces;

namespace IxmeLix5
{
    /// <summary>
    /// Disposable base of the kernel-side components: it describes the object to the frame
    /// (id made once per instance, version of the derived class's assembly).
    /// </summary>
    public abstract partial class clsPWBase : clsBase, IQuaneVelDescriptor
    {
        private string m_Id;

        public virtual string Id
        {
            get { return m_Id ?? (m_Id = clsGuid.GetGuid()); }
        }

        public virtual string Version
        {
            get { return GetType().Assembly.GetName().Version.ToString(); }
        }

        public virtual QuaneVelEnumObjectTyp ObjectTyp
        {
            get { return QuaneVelEnumObjectTyp.OT_ROOT; }
        }
    }
}
