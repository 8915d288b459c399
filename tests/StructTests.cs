/*
 * Uses reflection to check that every public non-enum value type in the assembly holding COpenSSL
 * marshals to a nonzero native size. It then pins exact sizes and offsets for the DES and ASN1
 * structures against their native layouts.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;

namespace OpenSSLNET.Tests
{
    public class StructTests
    {
        [Fact]
        public void StructuresMarshal()
        {
            var structs = typeof(COpenSSL).Assembly.GetTypes()
                .Where(t => t.IsPublic || t.IsNestedPublic)
                .Where(t => t.IsValueType && !t.IsEnum)
                .ToList();
            // Ensures the filter found structures, so the loop cannot pass on an empty list.
            Assert.Contains(typeof(BIO), structs);
            foreach (Type type in structs)
                Assert.True(Marshal.SizeOf(type) > 0, type.FullName);
            Assert.Equal(8, Marshal.SizeOf<des_cblock>());
            // The unions are fields at their native offsets: an 8-byte key before weak_key, and a
            // pointer-sized value after the type tag.
            Assert.Equal(12, Marshal.SizeOf<DES_KEY_STRUCT>());
            Assert.Equal(8, (int)Marshal.OffsetOf<DES_KEY_STRUCT>("weak_key"));
            // Sixteen 12-byte key structures give 192 bytes.
            Assert.Equal(16 * 12, Marshal.SizeOf<DES_KEY_SCHEDULE>());
            Assert.Equal(IntPtr.Size, (int)Marshal.OffsetOf<ASN1_TYPE>("value"));
            Assert.Equal(2 * IntPtr.Size, Marshal.SizeOf<ASN1_TYPE>());
        }
    }
}
