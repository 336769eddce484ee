using System;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Persistence.Version2x.Internal;
using OEMFDTContainer.Runtime.Persistence.Version2x.TypeBinders;

internal static partial class StringDecoder
{
    private static short blockKeyLength;
    private static ProbeFlags probeFlags;
    private static int checkState;
    private static StringTable cache;
    private static byte[] publicKeyToken;
    private static int callerCheck;
    private static int streamKey;
    private static BlobReader reader;
    private static byte[] sharedKey;

    [MethodImpl(MethodImplOptions.NoInlining)]
    static StringDecoder()
    {
        int i = 1917371345;
        int j = -314138687 + i;
        cache = new StringTable(768057345 ^ i ^ j);
        StackTrace st;
        MethodBase mb;
        StackFrame sf;
        int flags;
        int frame = 1;
        st = new StackTrace(frame, false);
        frame--;
        sf = st.GetFrame(frame);
        flags = ~-(-~-~-~~-~(727909683 - i + j)) ^ ~-(-~~-~-~(1082260922 + i ^ j));
        mb = sf == null ? null : sf.GetMethod();
        if (sf != null)
        {
            flags ^= -~~-(-~~-~-~((-106563 ^ i) + j));
        }
        Type dt = (mb == null ? null : mb.DeclaringType);
        if (((dt == (typeof(RuntimeMethodHandle)))))
        {
            flags ^= -774362486 - i - j + frame;
            probeFlags |= ProbeFlags.ReflectionCaller;
        }
        else if (((dt == null)))
        {
            probeFlags = ProbeFlags.NoCaller | probeFlags;
            flags ^= ~-(-~~-~-~(-768028924 ^ i ^ j));
        }
        else if (((dt.Assembly != (typeof(StringDecoder)).Assembly)))
        {
            probeFlags = ProbeFlags.ForeignCaller | probeFlags;
            flags ^= 410063530 + i - j;
        }
        else
        {
            probeFlags |= ProbeFlags.OwnCaller;
            flags ^= -~-~~-(-~~((-768017062 ^ i) + j)) - frame;
        }
        callerCheck = callerCheck + flags;
    }

    private static void Decompress(byte[] source, int index, byte[] target)
    {
        int written = 0;
        int control = 0;
        int bit = 128;
        int length = target.Length;
        while (written < length)
        {
            if ((bit = bit << 1) == 256)
            {
                bit = 1;
                control = source[index++];
            }
            if ((control & bit) != 0)
            {
                int count = (source[index] >> 2) + 3;
                int distance = (source[index] << 8 | source[index + 1]) & 1023;
                index += 2;
                int from = written - distance;
                if (from < 0)
                {
                    return;
                }
                while ((count = count - 1) >= 0 && written < length)
                {
                    target[written++] = target[from++];
                }
            }
            else
            {
                target[written++] = source[index++];
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string DecodeString(int id)
    {
        int i = -1875826222;
        int j = i + 1345208219;
        StringTable table = cache;
        Monitor.Enter(table);
        try
        {
            int key;
            int header;
            byte[] blockKey;
            while (true)
            {
                string cached = cache.Find(id);
                if (cached != null)
                {
                    return cached;
                }
                if (reader == null)
                {
                    Assembly executing = Assembly.GetExecutingAssembly();
                    checkState |= -1343597849 - i + j;
                    StringBuilder resourceName = new StringBuilder();
                    int pair = (-1873698646 ^ i) - j;
                    resourceName.Append((char)pair).Append((char)(pair >> 16));
                    pair = 807608211 + i ^ j;
                    resourceName.Append((char)(pair >> 16)).Append((char)pair);
                    pair = -1869302966 - i - j;
                    resourceName.Append((char)pair).Append((char)(pair >> 16));
                    pair = -1351643958 + i + j;
                    resourceName.Append((char)pair).Append((char)(pair >> 16));
                    pair = 1348755641 ^ i ^ j;
                    resourceName.Append((char)pair).Append((char)(pair >> 16));
                    pair = -807608219 - i + j;
                    resourceName.Append((char)pair).Append((char)(pair >> 16));
                    Stream stream = executing.GetManifestResourceStream(resourceName.ToString());
                    int frame = 1;
                    StackTrace st = new StackTrace(frame, false);
                    checkState ^= (1886301025 ^ i) - j | frame;
                    frame--;
                    StackFrame sf = st.GetFrame(frame);
                    MethodBase mb = sf == null ? null : sf.GetMethod();
                    checkState ^= frame + (-1888522943 + i + j);
                    Type dt = mb == null ? null : mb.DeclaringType;
                    if (sf == null)
                    {
                        checkState ^= 1888742386 - i - j;
                    }
                    bool suspicious = dt == typeof(RuntimeMethodHandle);
                    checkState ^= 1886273567 ^ i ^ j;
                    if (!suspicious)
                    {
                        suspicious = dt == null;
                        if (suspicious)
                        {
                            checkState ^= 1345427502 + i - j;
                        }
                    }
                    if (suspicious == !(st == null))
                    {
                        checkState ^= 32;
                    }
                    checkState ^= -1345201717 - i + j | 1 + frame;
                    reader = new BlobReader(stream);
                    short keyLength = (short)(reader.ReadInt16() ^ (short)(-~-~-~~-(-~~((1886267316 ^ i) - j))));
                    if (keyLength == 0)
                    {
                        blockKeyLength = (short)(reader.ReadInt16() ^ (short)(-~-~~-(-~~(-1345224449 - i + j))));
                    }
                    else
                    {
                        sharedKey = reader.ReadBytes(keyLength);
                    }
                    AssemblyName assemblyName;
                    try
                    {
                        assemblyName = executing.GetName();
                    }
                    catch
                    {
                        assemblyName = new AssemblyName(executing.FullName);
                    }
                    publicKeyToken = assemblyName.GetPublicKeyToken();
                    if (publicKeyToken != null && publicKeyToken.Length == 0)
                    {
                        publicKeyToken = null;
                    }
                    key = callerCheck;
                    callerCheck = 0;
                    long integrityKey = IntegrityKeyProvider.ComputeIntegrityKey();
                    key ^= (int)(uint)integrityKey;
                    key ^= (i ^ 1921804674) - j;
                    int step = -1345208102 - i + j;
                    int mixed = key;
                    StateMachines.XorChainSequence sequence = new StateMachines.XorChainSequence(i + -1888523071 ^ j);
                    sequence.seed = mixed;
                    IEnumerator<int> enumerator = ((IEnumerable<int>)sequence).GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            int value = enumerator.Current;
                            mixed ^= value - step;
                            step -= 3 + mixed >> 8;
                        }
                    }
                    finally
                    {
                        if (enumerator != null)
                        {
                            enumerator.Dispose();
                        }
                    }
                    int product = (1888528364 - i - j) * mixed % (-1860781394 + i + j);
                    key ^= (1885645197 ^ i ^ j) + ~-~-(-~~-~(1888522762 - i - j));
                    int adjusted = product - (-2036092869 - i ^ j) ^ i + 175181605 + j;
                    key ^= -~-~~-(-~~(i ^ -1363453799 ^ j));
                    key = adjusted + key;
                    streamKey = key;
                    checkState = checkState & -1076772905 - i + j ^ (1886300707 ^ i) - j;
                    if (((int)probeFlags & ~-(-~~-(-~-~~(-1888523061 + i ^ j)))) == 0)
                    {
                        checkState = -1345164257 - i + j;
                    }
                }
                else
                {
                    key = streamKey;
                }
                if (checkState == (1886317317 ^ i ^ j))
                {
                    char[] marker = new char[3];
                    marker[0] = (char)(i + -1888522983 + j);
                    marker[1] = '0';
                    marker[2] = (char)(1888523015 - i ^ j);
                    return new string(marker);
                }
                int position = id ^ (i ^ 1260795817) + j ^ key;
                position ^= -481953768 - i - j;
                reader.GetStream().Position = position;
                if (sharedKey != null)
                {
                    blockKey = sharedKey;
                }
                else
                {
                    short blockLength;
                    if (blockKeyLength == -1)
                    {
                        blockLength = (short)(reader.ReadInt16() ^ (-1888499369 + i ^ j) ^ position);
                    }
                    else
                    {
                        blockLength = blockKeyLength;
                    }
                    if (blockLength == 0)
                    {
                        blockKey = null;
                    }
                    else
                    {
                        blockKey = reader.ReadBytes(blockLength);
                        for (int n = 0; n != blockKey.Length; n++)
                        {
                            blockKey[n] ^= (byte)(streamKey >> ((n & 3) << 3));
                        }
                    }
                }
                header = reader.ReadInt32() ^ position ^ -~-~~-(-~~-~((i ^ 2045155467) - j)) ^ key;
                if (header != (i + -1888523071 ^ j))
                {
                    break;
                }
                byte[] redirect = reader.ReadBytes(4);
                id = (1188431955 ^ i) - j ^ key;
                id = (redirect[2] | redirect[3] << 16 | redirect[0] << 8 | redirect[1] << 24) ^ -id;
            }
            bool singleByte = (header & i + -1351652159 + j) != 0;
            bool transient = (header & 802275429 - i + j) != 0;
            bool compressed = (header & (i ^ -1334951745) - j) != 0;
            header &= i ^ 2140258112 ^ j;
            byte[] data = ByteScrambler.ScrambleBytes(blockKey, reader.ReadBytes(header));
            if ((publicKeyToken != null) != (checkState != i + -1886915257 + j))
            {
                for (int n = 0; n < header; n++)
                {
                    byte tokenByte = publicKeyToken[7 & n];
                    tokenByte = (byte)(tokenByte << 3 | tokenByte >> 5);
                    data[n] = (byte)(data[n] ^ tokenByte);
                }
            }
            int state = checkState - 12;
            byte[] plain;
            int plainLength;
            if (!compressed)
            {
                plain = data;
                plainLength = header;
            }
            else
            {
                plainLength = data[2] | data[0] << 16 | data[3] << 8 | data[1] << 24;
                plain = new byte[plainLength];
                Decompress(data, 4, plain);
            }
            string result;
            if (singleByte && state == 1890130873 - i - j)
            {
                char[] chars = new char[plainLength];
                for (int n = 0; n < plainLength; n++)
                {
                    chars[n] = (char)plain[n];
                }
                result = new string(chars);
            }
            else
            {
                result = Encoding.Unicode.GetString(plain, 0, plain.Length);
            }
            state += (1345208128 + i ^ j) + (3 & state) << 5;
            if (state != (i ^ 1883843541) - j)
            {
                int code = id + header ^ -1344271651 - i + j ^ state & (1886275496 ^ i) - j;
                StringBuilder format = new StringBuilder();
                int formatChar = -1345208131 - i + j;
                format.Append((char)(byte)formatChar);
                result = code.ToString(format.ToString());
            }
            if (!transient)
            {
                result = string.Intern(result);
                cache.Insert(id, result);
                if (cache.Count() == i + 1345208285 - j)
                {
                    reader.Close();
                    reader = null;
                    publicKeyToken = null;
                    sharedKey = null;
                }
            }
            return result;
        }
        finally
        {
            Monitor.Exit(table);
        }
    }
    
    private sealed class BlobReader
    {
        public BlobReader(Stream s)
        {
            this.stream = s;
            this.buffer = new byte[4];
        }
        
        internal Stream GetStream()
        {
            return this.stream;
        }
        
        internal short ReadInt16()
        {
            this.Fill(2);
            return (short)((int)this.buffer[0] | ((int)this.buffer[1] << 8));
        }
        
        internal int ReadInt32()
        {
            this.Fill(4);
            return (int)((int)this.buffer[0] | ((int)this.buffer[1] << 8) | ((int)this.buffer[2] << 16) | ((int)this.buffer[3] << 24));
        }
        
        private void ThrowEndOfStream()
        {
            throw new EndOfStreamException();
        }
        
        private void Fill(int n)
        {
            int i = 0;
            int j = 0;
            if (n == 1)
            {
                j = this.stream.ReadByte();
                if (((j == -1)))
                {
                    this.ThrowEndOfStream();
                }
                this.buffer[0] = (byte)j;
                return;
            }
            do
            {
                j = this.stream.Read(this.buffer, i, n - i);
                if (((j == 0)))
                {
                    this.ThrowEndOfStream();
                }
                i += j;
            }
            while (((i < n)));
        }
        
        internal void Close()
        {
            Stream s = this.stream;
            this.stream = null;
            if (((s != null)))
            {
                s.Close();
            }
            this.buffer = null;
        }
        
        internal byte[] ReadBytes(int n)
        {
            if (((n < 0)))
            {
                throw new ArgumentOutOfRangeException();
            }
            byte[] array = new byte[n];
            int i = 0;
            do
            {
                int num = this.stream.Read(array, i, n);
                if (((num == 0)))
                {
                    break;
                }
                i += num;
                n -= num;
            }
            while (((n > 0)));
            if (((i != array.Length)))
            {
                byte[] array2 = new byte[i];
                Buffer.BlockCopy(array, 0, array2, 0, i);
                array = array2;
            }
            return array;
        }
        
        private Stream stream;
        private byte[] buffer;
    }
    
    internal sealed class StringTable
    {
        internal StringTable()
        {
            this.slots = new StringTable.Slot[16];
        }
        
        internal StringTable(int capacity)
        {
            int num = 16;
            capacity <<= 1;
            while (num < capacity && num > 0)
            {
                num <<= 1;
            }
            if (((num < 0)))
            {
                num = 16;
            }
            this.slots = new StringTable.Slot[num];
        }
        
        internal int Count()
        {
            return this.count;
        }
        
        private void Grow()
        {
            StringTable.Slot[] array = this.slots;
            int length = array.Length;
            int num = length * 2;
            if (num <= 0)
            {
                return;
            }
            StringTable.Slot[] array2 = new StringTable.Slot[num];
            int num2 = 0;
            for (int i = 0; i < length; i++)
            {
                string value = array[i].Value;
                if (value != null)
                {
                    int key = array[i].Key;
                    int num3 = key & (num - 1);
                    while (true)
                    {
                        if (((array2[num3].Value == null)))
                        {
                            array2[num3].Value = value;
                            array2[num3].Key = key;
                            num2++;
                            break;
                        }
                        num3++;
                        if (((num3 >= num)))
                        {
                            num3 = 0;
                        }
                    }
                }
            }
            this.slots = array2;
            this.count = num2;
        }
        
        internal string Find(int key)
        {
            StringTable.Slot[] array = this.slots;
            int num = array.Length;
            int num2 = key & (num - 1);
            string result = null;
            while (true)
            {
                if (((array[num2].Key == key)))
                {
                    result = array[num2].Value;
                    break;
                }
                if (((array[num2].Value == null)))
                {
                    break;
                }
                num2++;
                if (((num2 >= num)))
                {
                    num2 = 0;
                }
            }
            return result;
        }
        
        internal void Insert(int key, string value)
        {
            StringTable.Slot[] array = this.slots;
            int num = array.Length;
            int num2 = num >> 1;
            int num3 = key & (num - 1);
            while (true)
            {
                int num4 = array[num3].Key;
                bool flag = array[num3].Value == null;
                if (((num4 == key)) || flag)
                {
                    array[num3].Value = value;
                    if (flag)
                    {
                        array[num3].Key = key;
                        this.count++;
                        if (((this.count > num2)))
                        {
                            this.Grow();
                        }
                    }
                    return;
                }
                num3++;
                if (((num3 >= num)))
                {
                    num3 = 0;
                }
            }
        }
        
        private StringTable.Slot[] slots;
        private int count;
        
        internal struct Slot
        {
            public int Key;
            public string Value;
        }
    }
}
[DebuggerNonUserCode]
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
internal sealed class ResourceStrings
{
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;

    internal ResourceStrings()
    {
    }
    
    internal static ResourceManager GetResourceManager()
    {
        if (resourceMan == null)
        {
            resourceMan = new ResourceManager(StringDecoder.DecodeString(1298145416), typeof(ResourceStrings).Assembly);
        }
        return resourceMan;
    }
    
    internal static CultureInfo GetCulture()
    {
        return resourceCulture;
    }
    
    internal static void SetCulture(CultureInfo value)
    {
        resourceCulture = value;
    }
    
    internal static string LocalizedText01()
    {
        return GetResourceManager().GetString(StringDecoder.DecodeString(1298145463), resourceCulture);
    }
    
    internal static string LocalizedText02()
    {
        return GetResourceManager().GetString(StringDecoder.DecodeString(1298145625), resourceCulture);
    }
    
    internal static string LocalizedText03()
    {
        return GetResourceManager().GetString(StringDecoder.DecodeString(1298145639), resourceCulture);
    }
    
    internal static string LocalizedText04()
    {
        return GetResourceManager().GetString(StringDecoder.DecodeString(1298145595), resourceCulture);
    }
    
    internal static string LocalizedText05()
    {
        return GetResourceManager().GetString(StringDecoder.DecodeString(1298145746), resourceCulture);
    }
    
    internal static string LocalizedText06()
    {
        return GetResourceManager().GetString(StringDecoder.DecodeString(1298145740), resourceCulture);
    }
    
    internal static string LocalizedText07()
    {
        return GetResourceManager().GetString(StringDecoder.DecodeString(1298145773), resourceCulture);
    }
    
    internal static string LocalizedText08()
    {
        return GetResourceManager().GetString(StringDecoder.DecodeString(1298145665), resourceCulture);
    }
    
    internal static string LocalizedText09()
    {
        return GetResourceManager().GetString(StringDecoder.DecodeString(1298145706), resourceCulture);
    }
    
    internal static string LocalizedText10()
    {
        return GetResourceManager().GetString(StringDecoder.DecodeString(1298146885), resourceCulture);
    }
}

internal sealed class FdtVersionTypeBinder : NamedTypeBinder
{
    public FdtVersionTypeBinder() : base(StringDecoder.DecodeString(1298147037), typeof(FDTVersion))
    {
    }
}
internal sealed class SerializationSurrogate : ISerializationSurrogate
{
    public SerializationSurrogate()
    {
    }
    
    public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
    {
        if (((obj == null)))
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(1298146183));
        }
        Type type = obj.GetType();
        if (type.Equals(typeof(FDTVersion)))
        {
            GetObjectData0(info, (FDTVersion)obj);
            return;
        }
        if (type.Equals(typeof(BusAddress)))
        {
            GetObjectData1(info, (BusAddress)obj);
            return;
        }
        if (type.Equals(typeof(BusProtocolInfo)))
        {
            GetObjectData2(info, (BusProtocolInfo)obj);
            return;
        }
        throw new NotImplementedException();
    }
    
    public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
    {
        if (((obj == null)))
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(1298146226));
        }
        string name = obj.GetType().Name;
        if (name != null)
        {
            if (((name == (StringDecoder.DecodeString(1298146233)))))
            {
                return SetObjectData0(info);
            }
            if (((name == (StringDecoder.DecodeString(1298146222)))))
            {
                return SetObjectData1(info);
            }
            if (((name == (StringDecoder.DecodeString(1298145375)))))
            {
                return SetObjectData2(info);
            }
            if (((name == (StringDecoder.DecodeString(1298145357)))))
            {
                return this.SetObjectData3(info);
            }
        }
        throw new NotImplementedException();
    }
    
    private static BusAddress SetObjectData1(SerializationInfo info)
    {
        string busInformation = (string)GetValueOrFallback(info, StringDecoder.DecodeString(1298146254), StringDecoder.DecodeString(1298145383), typeof(string));
        string addressString = (string)GetValueOrFallback(info, StringDecoder.DecodeString(1298146294), StringDecoder.DecodeString(1298145308), typeof(string));
        BusAddress busAddress = new BusAddress(busInformation, addressString);
        bool flag;
        try
        {
            flag = (bool)GetValueOrFallback(info, StringDecoder.DecodeString(1298145330), StringDecoder.DecodeString(1298145318), typeof(bool));
        }
        catch (SerializationException)
        {
            flag = false;
        }
        busAddress.IsActiveBusAddress = flag;
        return busAddress;
    }
    
    private static FDTVersion SetObjectData0(SerializationInfo info)
    {
        int m = (int)GetValueOrFallback(info, StringDecoder.DecodeString(1298146254), StringDecoder.DecodeString(1298145500), typeof(int));
        int m2 = (int)GetValueOrFallback(info, StringDecoder.DecodeString(1298146294), StringDecoder.DecodeString(1298145481), typeof(int));
        int m3 = (int)GetValueOrFallback(info, StringDecoder.DecodeString(1298146207), StringDecoder.DecodeString(1298145530), typeof(int));
        int m4 = (int)GetValueOrFallback(info, StringDecoder.DecodeString(1298145509), StringDecoder.DecodeString(1298145517), typeof(int));
        return new FDTVersion(m, m2, m3, m4);
    }
    
    private static CompareInfo SetObjectData2(SerializationInfo info)
    {
        return CompareInfo.GetCompareInfo((int)info.GetValue(StringDecoder.DecodeString(1298145438), typeof(int)));
    }
    
    private object SetObjectData3(SerializationInfo info)
    {
        string value;
        BusProtocolInfo.PhysicalLayerInfo[] layers = null;
        string uuidText = null;
        string nameText = null;
        SerializationInfoEnumerator enumerator = info.GetEnumerator();
        while (enumerator.MoveNext())
        {
            SerializationEntry current = enumerator.Current;
            value = (current.Value as string);
            if (((value != null)))
            {
                if (GuidConverter.CheckGuidFormat(value))
                {
                    uuidText = value;
                }
                else
                {
                    nameText = value;
                }
            }
            if (((current.ObjectType == typeof(BusProtocolInfo.PhysicalLayerInfo[]))) && ((current.Value != null)))
            {
                layers = (BusProtocolInfo.PhysicalLayerInfo[])current.Value;
            }
        }
        string humanReadableName = nameText;
        string fdtUuid = uuidText;
        BusProtocolInfo.PhysicalLayerInfo[] physicalLayerInfos = layers;
        return new BusProtocolInfo(fdtUuid, humanReadableName, physicalLayerInfos);
    }
    
    internal static object GetValueOrFallback(SerializationInfo info, string name, string fallbackName, Type type)
    {
        object result;
        try
        {
            result = info.GetValue(name, type);
        }
        catch (SerializationException)
        {
            result = info.GetValue(fallbackName, type);
        }
        return result;
    }
    
    private static void GetObjectData1(SerializationInfo info, BusAddress address)
    {
        info.AddValue(StringDecoder.DecodeString(1298146254), address.BusInformationXml);
        info.AddValue(StringDecoder.DecodeString(1298146294), address.BusAddressString);
        info.AddValue(StringDecoder.DecodeString(1298145330), address.IsActiveBusAddress);
    }
    
    private static void GetObjectData0(SerializationInfo info, FDTVersion version)
    {
        info.AddValue(StringDecoder.DecodeString(1298146254), version.Major);
        info.AddValue(StringDecoder.DecodeString(1298146294), version.Minor);
        info.AddValue(StringDecoder.DecodeString(1298146207), version.Release);
        info.AddValue(StringDecoder.DecodeString(1298145509), version.Build);
    }
    
    private static void GetObjectData2(SerializationInfo info, BusProtocolInfo protocolInfo)
    {
        info.AddValue(StringDecoder.DecodeString(1298146254), protocolInfo.FdtUuid);
        info.AddValue(StringDecoder.DecodeString(1298146294), protocolInfo.HumanReadableName);
        info.AddValue(StringDecoder.DecodeString(1298146207), protocolInfo.PhysicalLayerInfos);
    }
}
internal abstract class WhiteListTypeBinderBase : TypeBinderBase
{
    protected WhiteListTypeBinderBase()
    {
        AddToWhiteList(StringDecoder.DecodeString(1298147050), StringDecoder.DecodeString(1298146969), true);
    }
}
internal static class StateMachines
{
    private sealed class DoublingSequence : IEnumerable<int>, IEnumerator<int>, IEnumerator, IDisposable, IEnumerable
    {
        [DebuggerHidden]
        public DoublingSequence(int initialState)
        {
            this.state = initialState;
            this.threadId = Thread.CurrentThread.ManagedThreadId;
        }
        
        [DebuggerHidden]
        IEnumerator<int> IEnumerable<int>.GetEnumerator()
        {
            StateMachines.DoublingSequence result;
            if (((Thread.CurrentThread.ManagedThreadId == this.threadId)) && this.state == -2)
            {
                this.state = 0;
                result = this;
            }
            else
            {
                result = new StateMachines.DoublingSequence(0);
            }
            return result;
        }
        
        [DebuggerHidden]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<int>)this).GetEnumerator();
        }
        
        bool IEnumerator.MoveNext()
        {
            switch (this.state)
            {
                case 0:
                    this.state = -1;
                    this.value = 1;
                    break;
                case 1:
                    this.state = -1;
                    this.value += this.value;
                    if (((this.value == 64)))
                    {
                        this.value = 5;
                    }
                    break;
                default:
                    return false;
            }
            this.current = this.value;
            this.state = 1;
            return true;
        }
        
        [DebuggerHidden]
        int IEnumerator<int>.Current
        {
            get { return this.current; }
        }
        
        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }
        
        void IDisposable.Dispose()
        {
        }
        
        [DebuggerHidden]
        object IEnumerator.Current
        {
            get { return this.current; }
        }
        
        private int current;
        
        private int state;
        
        private int threadId;
        
        public int value;
    }

    internal sealed class XorChainSequence : IEnumerable<int>, IEnumerator<int>, IEnumerator, IDisposable, IEnumerable
    {
        [DebuggerHidden]
        public XorChainSequence(int initialState)
        {
            this.state = initialState;
            this.threadId = Thread.CurrentThread.ManagedThreadId;
        }
        
        [DebuggerHidden]
        IEnumerator<int> IEnumerable<int>.GetEnumerator()
        {
            StateMachines.XorChainSequence result;
            if (((Thread.CurrentThread.ManagedThreadId == this.threadId)) && this.state == -2)
            {
                this.state = 0;
                result = this;
            }
            else
            {
                result = new StateMachines.XorChainSequence(0);
            }
            result.input = this.seed;
            return result;
        }
        
        [DebuggerHidden]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<int>)this).GetEnumerator();
        }
        
        bool IEnumerator.MoveNext()
        {
            bool completed = false;
            try
            {
                switch (this.state)
                {
                    case 0:
                        this.state = -1;
                        this.remaining = 7;
                        StateMachines.FibonacciSequence source = new StateMachines.FibonacciSequence(-2);
                        source.start = this.input;
                        this.inner = ((IEnumerable<int>)source).GetEnumerator();
                        this.state = 1;
                        break;
                    case 2:
                        this.state = 1;
                        if (((this.remaining == 0)))
                        {
                            ((IDisposable)this).Dispose();
                            completed = true;
                            return false;
                        }
                        break;
                    default:
                        completed = true;
                        return false;
                }
                if (this.inner.MoveNext())
                {
                    this.item = this.inner.Current;
                    this.mixed = this.item ^ this.input;
                    if ((this.mixed & 3) == 0)
                    {
                        this.mixed = this.mixed ^ -2100547378;
                    }
                    this.remaining = this.remaining - 1;
                    if ((this.mixed & 15) == 0)
                    {
                        this.mixed = this.mixed ^ -253199522;
                    }
                    this.current = this.mixed;
                    this.state = 2;
                    completed = true;
                    return true;
                }
                this.FinishInner();
                completed = true;
                return false;
            }
            finally
            {
                if (!completed)
                {
                    ((IDisposable)this).Dispose();
                }
            }
        }
        
        [DebuggerHidden]
        int IEnumerator<int>.Current
        {
            get { return this.current; }
        }
        
        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        void IDisposable.Dispose()
        {
            switch (this.state)
            {
                case 1:
                case 2:
                    try
                    {
                    }
                    finally
                    {
                        this.FinishInner();
                    }
                    break;
            }
        }
        
        [DebuggerHidden]
        object IEnumerator.Current
        {
            get { return this.current; }
        }

        private void FinishInner()
        {
            this.state = -1;
            if (((this.inner != null)))
            {
                this.inner.Dispose();
            }
        }
        
        private int current;
        
        private int state;
        
        private int threadId;
        
        public int input;
        
        public int seed;
        
        public int remaining;
        
        public int item;
        
        public int mixed;
        
        public IEnumerator<int> inner;
    }

    internal sealed class FibonacciSequence : IEnumerable<int>, IEnumerator<int>, IEnumerator, IDisposable, IEnumerable
    {
        [DebuggerHidden]
        public FibonacciSequence(int initialState)
        {
            this.state = initialState;
            this.threadId = Thread.CurrentThread.ManagedThreadId;
        }
        
        [DebuggerHidden]
        IEnumerator<int> IEnumerable<int>.GetEnumerator()
        {
            StateMachines.FibonacciSequence result;
            if (((Thread.CurrentThread.ManagedThreadId == this.threadId)) && this.state == -2)
            {
                this.state = 0;
                result = this;
            }
            else
            {
                result = new StateMachines.FibonacciSequence(0);
            }
            result.count = this.start;
            return result;
        }
        
        [DebuggerHidden]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<int>)this).GetEnumerator();
        }
        
        bool IEnumerator.MoveNext()
        {
            bool completed = false;
            try
            {
                switch (this.state)
                {
                    case 0:
                        this.state = -1;
                        this.previous = 0;
                        this.next = 1;
                        StateMachines.DoublingSequence source = new StateMachines.DoublingSequence(-2);
                        this.inner = ((IEnumerable<int>)source).GetEnumerator();
                        this.state = 1;
                        break;
                    case 2:
                        this.state = 1;
                        this.count = this.count - 1;
                        if (((this.count == 0)))
                        {
                            ((IDisposable)this).Dispose();
                            completed = true;
                            return false;
                        }
                        this.temp = this.next;
                        this.next = this.temp + this.previous + this.count ^ 328914495 + this.item;
                        this.previous = this.temp;
                        break;
                    default:
                        completed = true;
                        return false;
                }
                if (this.inner.MoveNext())
                {
                    this.item = this.inner.Current;
                    this.current = this.next;
                    this.state = 2;
                    completed = true;
                    return true;
                }
                this.FinishInner();
                completed = true;
                return false;
            }
            finally
            {
                if (!completed)
                {
                    ((IDisposable)this).Dispose();
                }
            }
        }
        
        [DebuggerHidden]
        int IEnumerator<int>.Current
        {
            get { return this.current; }
        }
        
        [DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        void IDisposable.Dispose()
        {
            switch (this.state)
            {
                case 1:
                case 2:
                    try
                    {
                    }
                    finally
                    {
                        this.FinishInner();
                    }
                    break;
            }
        }
        
        [DebuggerHidden]
        object IEnumerator.Current
        {
            get { return this.current; }
        }

        private void FinishInner()
        {
            this.state = -1;
            if (((this.inner != null)))
            {
                this.inner.Dispose();
            }
        }
        
        private int current;
        
        private int state;
        
        private int threadId;
        
        public int count;
        
        public int start;
        
        public int previous;
        
        public int next;
        
        public int item;
        
        public int temp;
        
        public IEnumerator<int> inner;
    }
}
