using System;
using System.IO;
using System.Linq;
using Xunit;
namespace Dallatia.Tests.Devices
{
    public class DbgTests
    {
        [Fact]
        public void Dbg()
        {
            var a = typeof(DbgTests).Assembly;
            var msg = a.Location + " | " + a.CodeBase + " | " + AppDomain.CurrentDomain.BaseDirectory + " | " + AppDomain.CurrentDomain.ShadowCopyFiles;
            Lorletor.Utils.Reflection.InitReflection(Path.GetDirectoryName(a.Location));
            msg += " | " + string.Join(",", Lorletor.Utils.Reflection.GetAssemblies().Select(r => r.GetName().Name + "@" + r.Location));
            Assert.True(false, msg);
        }
    }
}
