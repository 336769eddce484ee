/*
 * Derives a 64-bit license key from the assembly's identity and metadata tokens, keeps it cached
 * in encrypted form, and returns it only to callers that pass assembly and stack-frame checks.
 * GetLicenseKey checks its caller and then decrypts the cached value from the shared cipher
 * instance. If that yields zero, it hashes the public key token, the simple name and two
 * token-derived integers into a 64-bit value, XORs it with a constant, and stores the result
 * through Encrypt. The nested seed classes and TokenMixer derive the second integer only from type
 * metadata tokens and fixed offsets, so it stays the same for a given compiled assembly. All reads
 * and writes of the cache happen under a lock on the cipher instance.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal static class LicenseVerifier {
    /// <summary>
    /// Single shared instance that holds the cached key as two encrypted words and also serves as
    /// the lock object in GetLicenseKey.
    /// </summary>
    private static LicenseVerifier.XteaCipher keyCipher = new LicenseVerifier.XteaCipher();

    /// <summary>
    /// NoInlining keeps this method as its own stack frame, so GetCallingAssembly and the fixed
    /// frame index in IsCalledFromOwnAssembly point at the intended caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static long GetLicenseKey() {
        // A caller from another assembly, or one that fails the stack check, gets zero and the
        // cache is not touched.
        if ((object)Assembly.GetCallingAssembly() != (object)typeof(LicenseVerifier).Assembly || !IsTrustedCall()) {
            return 0L;
        }
        // The lock makes check, compute and store one step, so two threads cannot both see zero
        // and write the cache at the same time.
        lock (keyCipher) {
            long result = keyCipher.Decrypt();
            // A zero from Decrypt starts the computation; a key that itself works out to zero
            // would be recomputed on every call.
            if (result == 0L) {
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                List<byte> list = new List<byte>();
                AssemblyName assemblyName;
                try {
                    // If GetName throws, the name is parsed from FullName instead.
                    assemblyName = executingAssembly.GetName();
                }
                catch {
                    assemblyName = new AssemblyName(executingAssembly.FullName);
                }

                byte[] publicKeyToken = assemblyName.GetPublicKeyToken();
                // An empty token is treated like null, so an assembly without a strong name adds
                // no token bytes to the hash input.
                if (publicKeyToken != null && publicKeyToken.Length == 0) {
                    publicKeyToken = null;
                }
                if (publicKeyToken != null) {
                    list.AddRange(publicKeyToken);
                }
                // The name is added as UTF-16 little-endian bytes, so "Ab" contributes 41 00 62
                // 00.
                list.AddRange(System.Text.Encoding.Unicode.GetBytes(assemblyName.Name));
                int num = LicenseVerifier.GetTypeToken(typeof(LicenseVerifier));
                int num2 = SeedSourceTwo.ComputeSeedTwo();
                // Adds eight bytes that interleave the two integers, most significant first: num
                // bits 24, num2 bits 16, num bits 8, num2 bits 0, and so on. Changing this order
                // changes the key.
                list.Add((byte)(num >> 24));
                list.Add((byte)(num2 >> 16));
                list.Add((byte)(num >> 8));
                list.Add((byte)num2);
                list.Add((byte)(num >> 16));
                list.Add((byte)(num2 >> 8));
                list.Add((byte)num);
                list.Add((byte)(num2 >> 24));
                int num3 = list.Count;
                ulong num4 = 0UL;
                // Mixes each byte into a 64-bit accumulator and then zeroes that list entry.
                // Starting from 0 with byte 1: h becomes 1, then 0x100001 after h += h<<20, then
                // 0x100101 after h ^= h>>12.
                for (int i = 0; i != num3; i++) {
                    num4 += (ulong)list[i];
                    num4 += num4 << 20;
                    num4 ^= num4 >> 12;
                    list[i] = 0;
                }
                // Final shift-add and shift-xor steps spread the last bytes' influence across all
                // 64 bits before the constant XOR.
                num4 += num4 << 6;
                num4 ^= num4 >> 22;
                num4 += num4 << 30;
                result = (long)num4;
                result ^= 8165723713856042639L;
                // Stores only the encrypted form of the key, and only the two words inside the
                // cipher instance.
                keyCipher.Encrypt(result);
            }
            return result;
        }
    }

    /// <summary>
    /// Only forwards to IsCalledFromOwnAssembly, and its own frame is one of those counted there.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsTrustedCall() {
        if (!IsCalledFromOwnAssembly()) {
            return false;
        }
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsCalledFromOwnAssembly() {
        StackTrace stackTrace = new StackTrace();
        // Frame 0 is this method, frame 1 is IsTrustedCall, frame 2 is the guarded method
        // (GetLicenseKey, Decrypt or Encrypt), and frame 3 is that method's caller. Inlining any
        // of these methods would shift the index.
        StackFrame frame = stackTrace.GetFrame(3);
        MethodBase method = frame == null ? null : frame.GetMethod();
        Type declaringType = (object)method == null ? null : method.DeclaringType;
        // The check fails when frame 3 belongs to RuntimeMethodHandle, when frame 3 is missing or
        // has no declaring type, or when that type is in a different assembly.
        if ((object)declaringType == (object)typeof(RuntimeMethodHandle)) {
            return false;
        }
        if ((object)declaringType == null) {
            return false;
        }
        if ((object)declaringType.Assembly != (object)typeof(LicenseVerifier).Assembly) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A metadata token depends on the type's row in the assembly metadata, so every seed below
    /// changes if the type table changes.
    /// </summary>
    private static int GetTypeToken(Type type) {
        return type.MetadataToken;
    }

    private sealed class SeedSourceOne {
        public SeedSourceOne() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedOne() {
            // Chains ComputeSeedThree, which uses only tokens, into the token mix for
            // SeedSourceOne.
            return LicenseVerifier.TokenMixer.MixXor(LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceSix)), LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceThree)) ^ LicenseVerifier.TokenMixer.MixSubtract(LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceOne)), LicenseVerifier.TokenMixer.MixCombine(LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceFour)), LicenseVerifier.SeedSourceThree.ComputeSeedThree())));
        }
    }

    private sealed class SeedSourceTwo {
        public SeedSourceTwo() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedTwo() {
            // Entry point used by GetLicenseKey. It calls Four, which calls Five, which calls Six
            // and One; One ends at Three, so the chain has no cycle.
            return LicenseVerifier.TokenMixer.MixCombine(LicenseVerifier.TokenMixer.MixSubtract(LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceOne)), LicenseVerifier.TokenMixer.MixCombine(LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceTwo)), LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceFive)))), LicenseVerifier.SeedSourceFour.ComputeSeedFour());
        }
    }

    private sealed class XteaCipher {
        internal XteaCipher() {
            // The constructor stores the encrypted form of zero, the value GetLicenseKey treats as
            // not yet computed.
            Encrypt(0L);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal long Decrypt() {
            if ((object)Assembly.GetCallingAssembly() != (object)typeof(LicenseVerifier.XteaCipher).Assembly) {
                // A rejected caller gets a fixed nonzero constant instead of the stored value.
                return 2918384L;
            }
            if (!LicenseVerifier.IsTrustedCall()) {
                return 2918384L;
            }
            // Fixed four-word key, filled out of order and cleared after the rounds.
            int[] array = new int[4];
            array[3] = 0x44444444;
            array[1] = 0x22222222;
            array[2] = 0x33333333;
            array[0] = 0x11111111;
            int num = this.lowWord;
            int num2 = this.highWord;
            int num3 = ~-~-(-~~-~1640531524);
            int num4 = ~-(-~-~-~~-~957401312);
            // Thirty-two rounds run in the reverse order of Encrypt. The first half's key index
            // comes from sum>>11 & 3 and the second's from sum & 3, and the sum steps down each
            // round.
            for (int i = 0; i != 32; i++) {
                num2 -= ((num << 4 ^ num >> 5) + num ^ num4 + array[num4 >> 11 & 3]);
                num4 -= num3;
                num -= ((num2 << 4 ^ num2 >> 5) + num2 ^ num4 + array[num4 & 3]);
            }
            for (int i = 0; i != 4; i++) {
                array[i] = 0;
            }
            // Rebuilds the 64-bit value. The uint cast stops a negative low word from setting the
            // upper bits: low -1 and high 0 give 0x00000000FFFFFFFF.
            ulong num5 = (ulong)num2 << 32;
            num5 |= (uint)num;
            return (long)num5;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Encrypt(long value) {
            if ((object)Assembly.GetCallingAssembly() != (object)typeof(LicenseVerifier.XteaCipher).Assembly) {
                return;
            }
            if (!LicenseVerifier.IsTrustedCall()) {
                return;
            }
            int[] array = new int[4];
            array[1] = 0x22222222;
            array[0] = 0x11111111;
            array[2] = 0x33333333;
            array[3] = 0x44444444;
            int num = ~-(-~~-(-~-~~1640531527));
            // Splits the value into a truncated low int and the upper 32 bits.
            int num2 = (int)value;
            int num3 = (int)(value >> 32);
            int num4 = 0;
            // Thirty-two rounds; each one adds a shifted, key-mixed form of one half to the other,
            // and the sum grows by a fixed step.
            for (int i = 0; i != 32; i++) {
                num2 += ((num3 << 4 ^ num3 >> 5) + num3 ^ num4 + array[num4 & 3]);
                num4 += num;
                num3 += ((num2 << 4 ^ num2 >> 5) + num2 ^ num4 + array[num4 >> 11 & 3]);
            }
            // Clears the local key copy before the result is stored.
            for (int i = 0; i != 4; i++) {
                array[i] = 0;
            }
            this.lowWord = num2;
            this.highWord = num3;
        }

        private int lowWord;

        private int highWord;
    }

    private sealed class SeedSourceThree {
        public SeedSourceThree() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedThree() {
            return LicenseVerifier.TokenMixer.MixCombine(LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceThree)), LicenseVerifier.TokenMixer.MixXor(LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceTwo)), LicenseVerifier.TokenMixer.MixSubtract(LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceOne)), LicenseVerifier.TokenMixer.MixCombine(LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceSix)), LicenseVerifier.TokenMixer.MixXor(LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceFive)), LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceFour)))))));
        }
    }

    private sealed class SeedSourceFour {
        public SeedSourceFour() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedFour() {
            return LicenseVerifier.TokenMixer.MixXor(LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceFour)), LicenseVerifier.TokenMixer.MixCombine(LicenseVerifier.TokenMixer.MixSubtract(LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceFive)), LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceTwo))), LicenseVerifier.TokenMixer.MixCombine(LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceSix)) ^ -~-~-~~-~345992968, LicenseVerifier.SeedSourceFive.ComputeSeedFive())));
        }
    }

    /// <summary>
    /// Three wrapping int combinators, each mixing its operands with a fixed offset written as a
    /// chain of negation and complement operators.
    /// </summary>
    private static class TokenMixer {
        internal static int MixXor(int x, int y) {
            return x ^ (y - -~-~-~~-(-~~-243727972));
        }

        internal static int MixSubtract(int x, int y) {
            return x - ~-~-(-~~-~785030493) ^ y + ~-(-~~-~-~-~726412318);
        }

        internal static int MixCombine(int x, int y) {
            return x ^ (y - -~~-~-~-(-~~118020984) ^ x - y);
        }
    }

    private sealed class SeedSourceFive {
        public SeedSourceFive() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedFive() {
            // Subtract-mixes ComputeSeedSix with a mix of ComputeSeedOne and the SeedSourceFive
            // token, then mixes in the SeedSourceFour token.
            return LicenseVerifier.TokenMixer.MixSubtract(LicenseVerifier.TokenMixer.MixSubtract(LicenseVerifier.SeedSourceSix.ComputeSeedSix(), LicenseVerifier.TokenMixer.MixXor(LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceFive)), LicenseVerifier.SeedSourceOne.ComputeSeedOne())), LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceFour)));
        }
    }

    private sealed class SeedSourceSix {
        public SeedSourceSix() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedSix() {
            // Here unchecked makes wrap-around explicit whatever the project's overflow-check
            // setting is.
            return unchecked(LicenseVerifier.TokenMixer.MixCombine(LicenseVerifier.TokenMixer.MixXor(LicenseVerifier.SeedSourceOne.ComputeSeedOne() ^ -~-~-~-~~-~-527758444, LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceThree))), LicenseVerifier.TokenMixer.MixSubtract(LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceTwo)) ^ LicenseVerifier.GetTypeToken(typeof(LicenseVerifier.SeedSourceFour)), -~~-~-(-~-~~-1641297260))));
        }
    }
}
