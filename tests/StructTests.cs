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
            Assert.Contains(typeof(BIO), structs);
            foreach (Type type in structs)
                Assert.True(Marshal.SizeOf(type) > 0, type.FullName);
            Assert.Equal(8, Marshal.SizeOf<des_cblock>());
        }
    }
}
