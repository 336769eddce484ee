using System;

namespace PWDO_FDT.DbAdapter.Exceptions
{
    /// <summary>A record was written without being locked first.</summary>
    [Serializable]
    public class DataRecordNotLockedException : Exception
    {
        public DataRecordNotLockedException(string message) : base(message) { }
    }

    /// <summary>A record locked by another process was to be unlocked.</summary>
    [Serializable]
    public class UnlockRecordException : Exception
    {
        public UnlockRecordException(string message) : base(message) { }
    }

    /// <summary>A locked record was to be removed from its table.</summary>
    [Serializable]
    public class RemoveLockedRecordException : Exception
    {
        public RemoveLockedRecordException(string message) : base(message) { }
    }

    [Serializable]
    public class AddDTMRecordException : Exception
    {
        public AddDTMRecordException(string message) : base(message) { }
    }

    [Serializable]
    public class RemoveDTMRecordException : Exception
    {
        public RemoveDTMRecordException(string message) : base(message) { }
    }

    [Serializable]
    public class AddTopologyRecordException : Exception
    {
        public AddTopologyRecordException(string message) : base(message) { }
    }

    [Serializable]
    public class RemoveTopologyRecordException : Exception
    {
        public RemoveTopologyRecordException(string message) : base(message) { }
    }

    [Serializable]
    public class AddDTMInstanceDataRecordException : Exception
    {
        public AddDTMInstanceDataRecordException(string message) : base(message) { }
    }

    [Serializable]
    public class RemoveDTMInstanceDataRecordException : Exception
    {
        public RemoveDTMInstanceDataRecordException(string message) : base(message) { }
    }

    /// <summary>No record under the given key; the table's own lookup error is the inner exception.</summary>
    [Serializable]
    public class KeyNotFoundException : Exception
    {
        public KeyNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>No record at the given position.</summary>
    [Serializable]
    public class IndexOutOfRangeException : Exception
    {
        public IndexOutOfRangeException(string message) : base(message) { }

        public IndexOutOfRangeException(string message, Exception innerException) : base(message, innerException) { }
    }
}
