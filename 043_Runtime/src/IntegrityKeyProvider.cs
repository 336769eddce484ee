/*
 * Derives a 64-bit key from this assembly's public key token, its simple name and the metadata
 * tokens of several nested types, then caches that key encrypted in a TeaCipher instance.
 * ComputeIntegrityKey and the cipher's accessors check both the immediate calling assembly and the
 * method three frames up the stack. If either check fails, they return 0 or a fixed value, or
 * leave the stored value alone. The first successful call hashes the collected bytes, XORs the
 * hash with a constant and stores the result. Later calls decrypt and return it under a lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Runtime.CompilerServices;

/* This class derives a key from the identity and the metadata tokens of this assembly.
 * The key is only handed out to callers inside this assembly and is cached in an encrypted form. */

#region IntegrityKeyProvider

internal static class IntegrityKeyProvider
{
    /// <summary>
    /// Holds the cached key and also serves as the lock object. Its constructor stores an encrypted
    /// 0, which Decrypt turns back into 0, marking the key as not yet computed.
    /// </summary>
    private static TeaCipher s_AssemblyHashTokenInternalObject = new TeaCipher();

    #region ComputeIntegrityKey

    /// <summary>
    /// NoInlining keeps this method as its own stack frame, so GetCallingAssembly sees the real
    /// caller and the fixed frame depth used by VerifyValues stays correct.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Int64 ComputeIntegrityKey()
    {
        // if called from external assemblies, do not compute the key
        if (Assembly.GetCallingAssembly() != typeof(IntegrityKeyProvider).Assembly || !PennetrateCallingAssemblyAndVerifyIsDllInternal())
            return 0;

        // The lock makes the read-compute-store sequence atomic, so two threads cannot compute and
        // store the key at the same time.
        lock (s_AssemblyHashTokenInternalObject)
        {
            Int64 ret = s_AssemblyHashTokenInternalObject.Decrypt();
            // Zero means nothing is cached yet. A hash exactly equal to the XOR constant below
            // would also give 0 and would be recomputed on every call.
            if (ret == 0)
            {
                var executingAssembly = Assembly.GetExecutingAssembly();
                var hashCodeMemory = new List<byte>();

                /* Keytoken + assembly name hash */
                AssemblyName assemblyName;
                // If GetName throws, the name is rebuilt by parsing FullName, which carries the
                // same simple name and public key token.
                try
                {
                    assemblyName = executingAssembly.GetName();
                }
                catch (Exception)
                {
                    assemblyName = new AssemblyName(executingAssembly.FullName);
                }

                byte[] publicKeyToken = assemblyName.GetPublicKeyToken();
                // An assembly without a strong name reports an empty token. It is normalized to
                // null, so only signed assemblies contribute token bytes.
                if (publicKeyToken != null && publicKeyToken.Length == 0)
                {
                    /* not strong name signed */
                    publicKeyToken = null;
                }

                if (publicKeyToken != null)
                {
                    hashCodeMemory.AddRange(publicKeyToken);
                }

                // UTF-16 encodes each character of the simple name as two bytes, so renaming the
                // assembly changes the key.
                hashCodeMemory.AddRange(System.Text.Encoding.Unicode.GetBytes(assemblyName.Name));

                /* Metadata tokens */
                int h1 = GetMetadataTokenOfType(typeof(IntegrityKeyProvider));
                // A type's MetadataToken reflects its row in the assembly's type definition table,
                // so adding, removing or reordering types can change h1, l1 and therefore the key.
                // Through its chain of calls, KeyMixerB.Mix folds in the tokens of all six
                // KeyMixer classes.
                int l1 = KeyMixerB.Mix();

                // These eight bytes interleave h1 and l1 in a fixed order, with the most
                // significant byte of h1 first and the most significant byte of l1 last. Changing
                // this order changes the key.
                hashCodeMemory.Add((byte)(h1 >> 24));
                hashCodeMemory.Add((byte)(l1 >> 16));
                hashCodeMemory.Add((byte)(h1 >> 8));
                hashCodeMemory.Add((byte)l1);
                hashCodeMemory.Add((byte)(h1 >> 16));
                hashCodeMemory.Add((byte)(l1 >> 8));
                hashCodeMemory.Add((byte)h1);
                hashCodeMemory.Add((byte)(l1 >> 24));

                // build hash token for generated memory..
                int count = hashCodeMemory.Count;
                UInt64 __jhash = 0;

                for (int i = 0; i != count; i++)
                {
                    __jhash += hashCodeMemory[i];
                    __jhash += (__jhash << 20);
                    __jhash ^= (__jhash >> 12);
                    // Each buffer byte is overwritten with zero once consumed, so the list no
                    // longer holds the collected input after the loop.
                    hashCodeMemory[i] = 0;
                }

                // A final round of shifts spreads the influence of the last bytes across all 64
                // bits of the result.
                __jhash += (__jhash << 6);
                __jhash ^= (__jhash >> 22);
                __jhash += (__jhash << 30);

                /* finished, now store it encrypted for caching */
                ret = (Int64)__jhash;
                // The value cached and returned is the hash XORed with this constant, not the raw
                // hash.
                ret ^= -6582634022545315979L;
                s_AssemblyHashTokenInternalObject.Encrypt(ret);
            }

            return ret;
        }
    }

    #endregion

    #region runtime integrity checks

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool PennetrateCallingAssemblyAndVerifyIsDllInternal()
    {
        if (!VerifyValues())
        {
            return false;
        }

        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool VerifyValues()
    {
        var stacktrace = new StackTrace();

        // Frame 0 is this method, frame 1 is PennetrateCallingAssemblyAndVerifyIsDllInternal and
        // frame 2 is the method that called it, so frame 3 is that method's caller. For
        // ComputeIntegrityKey, frame 3 is its outside caller; for Decrypt and Encrypt it is
        // ComputeIntegrityKey or the TeaCipher constructor. NoInlining on every method involved
        // keeps this count fixed.
        StackFrame selfFrame = stacktrace.GetFrame(3);
        MethodBase cmethod = selfFrame == null ? null : selfFrame.GetMethod();
        Type baseType = cmethod == null ? null : cmethod.DeclaringType;

        // RuntimeMethodHandle appears as the declaring type at this frame when the call arrives
        // through reflection invocation, and such calls are rejected.
        if (baseType == typeof(RuntimeMethodHandle))
        {
            return false;
        }

        // A null type covers a stack shorter than four frames or a frame without method
        // information; both fail the check.
        if (baseType == null || baseType.Assembly != typeof(IntegrityKeyProvider).Assembly)
        {
            // fail because not inside our assembly
            return false;
        }

        // OK, we have a valid call
        return true;
    }

    #endregion

    private static int GetMetadataTokenOfType(Type type)
    {
        return type.MetadataToken;
    }

    #region key mixers

    /// <summary>
    /// The KeyMixer classes form a call chain without cycles: B calls D, D calls E, E calls F and
    /// A, F calls A, and A calls C, which calls no other Mix. Every call therefore ends, and B.Mix
    /// depends on the tokens of all six classes.
    /// </summary>
    private sealed class KeyMixerA
    {
        public KeyMixerA()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int Mix()
        {
            return MixOps.CombineXor(
                   GetMetadataTokenOfType(typeof(KeyMixerF)),
                   GetMetadataTokenOfType(typeof(KeyMixerC))
                        ^ MixOps.CombineSub(
                        GetMetadataTokenOfType(typeof(KeyMixerA)),
                            MixOps.CombineMix(
                            GetMetadataTokenOfType(typeof(KeyMixerD)),
                            KeyMixerC.Mix())));
        }
    }

    private sealed class KeyMixerB
    {
        public KeyMixerB()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int Mix()
        {
            return MixOps.CombineMix(
                   MixOps.CombineSub(
                   GetMetadataTokenOfType(typeof(KeyMixerA)),
                        MixOps.CombineMix(
                        GetMetadataTokenOfType(typeof(KeyMixerB)),
                        GetMetadataTokenOfType(typeof(KeyMixerE)))),
                   KeyMixerD.Mix());
        }
    }

    #region encrypted storage for 64 bit

    /// <summary>
    /// Stores a 64-bit value as two encrypted 32-bit halves using 32 TEA-style rounds. Decrypt runs
    /// the same rounds backwards, starting from 32 times the round constant modulo 2^32, so it
    /// returns the last value passed to Encrypt.
    /// </summary>
    private sealed class TeaCipher
    {
        private const Int32 KeyPlaceholder0 = 0x00000000;
        private const Int32 KeyPlaceholder1 = 0x00000000;
        private const Int32 KeyPlaceholder2 = 0x00000000;
        private const Int32 KeyPlaceholder3 = 0x00000000;

        /// <summary>
        /// These fields hold the encrypted low and high halves, never the plain value.
        /// </summary>
        private Int32 m_Low;
        private Int32 m_High;

        internal TeaCipher()
        {
            this.Encrypt(0);
        }

        /* Internal value accessors, the getter returns the real value only when called from our context */
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Int64 Decrypt()
        {
            // Outside callers and failed stack checks get a fixed non-zero value instead of the
            // stored one.
            if (Assembly.GetCallingAssembly() != typeof(TeaCipher).Assembly)
            {
                return 2918384L;
            }

            if (!PennetrateCallingAssemblyAndVerifyIsDllInternal())
            {
                return 2918384L;
            }

            Int32[] _k = new Int32[4];
            _k[3] = KeyPlaceholder3;
            _k[1] = KeyPlaceholder1;
            _k[2] = KeyPlaceholder2;
            _k[0] = KeyPlaceholder0;

            /* Decryption begins here */
            Int32 v = m_Low,
                w = m_High,
                n = unchecked((Int32)0x9E3779B9),
                x = unchecked((Int32)0xC6EF3720);
            Int32 y;
            for (y = 0; y != 32; y++)
            {
                // By precedence each step is (((w << 4) ^ (w >> 5)) + w) ^ (x + key word), with
                // the key word chosen by bits of x. Int32 >> is an arithmetic shift, and Encrypt
                // uses identical expressions, so the rounds cancel exactly.
                w -= ((v << 4) ^ (v >> 5)) + v ^ x + _k[(x >> 11) & 3];
                x -= n;
                v -= ((w << 4) ^ (w >> 5)) + w ^ x + _k[x & 3];
            }

            // The key words are zeroed after use so they do not linger in the array.
            for (y = 0; y != 4; y++)
            {
                _k[y] = 0;
            }

            /* Decryption ends here */
            unchecked
            {
                // w becomes the high 32 bits and v the low 32 bits. The UInt32 cast on v stops
                // sign extension from overwriting the high half.
                return (Int64)(((UInt64)w) << 32 | (UInt32)v);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Encrypt(Int64 value)
        {
            // Outside callers and failed stack checks leave the stored halves unchanged.
            if (Assembly.GetCallingAssembly() != typeof(TeaCipher).Assembly)
            {
                return;
            }

            if (!PennetrateCallingAssemblyAndVerifyIsDllInternal())
            {
                return;
            }

            /* Encryption begins here */
            Int32[] _k = new Int32[4];
            _k[1] = KeyPlaceholder1;
            _k[0] = KeyPlaceholder0;
            _k[2] = KeyPlaceholder2;
            _k[3] = KeyPlaceholder3;
            Int32 n = unchecked((Int32)0x9E3779B9);
            // v takes the low 32 bits and w the high 32 bits, mirroring how Decrypt reassembles
            // them.
            Int32 v = unchecked((Int32)value);
            Int32 w = unchecked((Int32)(value >> 32));
            Int32 x = 0;
            Int32 y;
            for (y = 0; y != 32; y++)
            {
                v += ((w << 4) ^ (w >> 5)) + w ^ x + _k[x & 3];
                x += n;
                w += ((v << 4) ^ (v >> 5)) + v ^ x + _k[(x >> 11) & 3];
            }

            for (y = 0; y != 4; y++)
            {
                _k[y] = 0;
            }

            /* Encryption ends here */
            m_Low = v;
            m_High = w;
        }
    }

    #endregion

    private sealed class KeyMixerC
    {
        public KeyMixerC()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int Mix()
        {
            return MixOps.CombineMix(
                   GetMetadataTokenOfType(typeof(KeyMixerC)),
                   MixOps.CombineXor(
                   GetMetadataTokenOfType(typeof(KeyMixerB)),
                        MixOps.CombineSub(
                        GetMetadataTokenOfType(typeof(KeyMixerA)),
                            MixOps.CombineMix(
                            GetMetadataTokenOfType(typeof(KeyMixerF)),
                                MixOps.CombineXor(
                                GetMetadataTokenOfType(typeof(KeyMixerE)),
                                GetMetadataTokenOfType(typeof(KeyMixerD)))))));
        }
    }

    private sealed class KeyMixerD
    {
        public KeyMixerD()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int Mix()
        {
            return MixOps.CombineXor(
                   GetMetadataTokenOfType(typeof(KeyMixerD)),
                   MixOps.CombineMix(
                        MixOps.CombineSub(
                        GetMetadataTokenOfType(typeof(KeyMixerE)),
                        GetMetadataTokenOfType(typeof(KeyMixerB))),
                        MixOps.CombineMix(
                        GetMetadataTokenOfType(typeof(KeyMixerF)) ^ -459022724,
                        KeyMixerE.Mix())));
        }
    }

    /// <summary>
    /// All three operations wrap on overflow through unchecked, so every pair of int inputs gives a
    /// result without throwing.
    /// </summary>
    private static class MixOps
    {
        internal static int CombineXor(int a, int b)
        {
            return a ^ unchecked(b + 1668564357);
        }

        internal static int CombineSub(int a, int b)
        {
            return unchecked((a + 2067897273) ^ (b - 1099604778));
        }

        internal static int CombineMix(int a, int b)
        {
            return a ^ unchecked((b - 1318014294) ^ (a - b));
        }
    }

    private sealed class KeyMixerE
    {
        public KeyMixerE()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int Mix()
        {
            return MixOps.CombineSub(
                   MixOps.CombineSub(
                        KeyMixerF.Mix(),
                        MixOps.CombineXor(
                        GetMetadataTokenOfType(typeof(KeyMixerE)),
                        KeyMixerA.Mix())),
                   GetMetadataTokenOfType(typeof(KeyMixerD)));
        }
    }

    private sealed class KeyMixerF
    {
        public KeyMixerF()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int Mix()
        {
            return unchecked(MixOps.CombineMix(
                   MixOps.CombineXor(
                        KeyMixerA.Mix() ^ 527758446,
                        GetMetadataTokenOfType(typeof(KeyMixerC))),
                   MixOps.CombineSub(
                        GetMetadataTokenOfType(typeof(KeyMixerB)) ^ GetMetadataTokenOfType(typeof(KeyMixerD)),
                        -48102836)));
        }
    }

    #endregion
}

#endregion
