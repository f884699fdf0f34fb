/*
 * Tests error display text, exception chaining, the failures reported by the type kernel and the
 * XML config reader on bad input, and that ExecutableException keeps its message through binary
 * serialization.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;
using ZENMETIX.Toolbox.Executables;
using ZENMETIX.Toolbox.Data.Injection;
using ZENMETIX.Toolbox.Exceptions;

namespace ZENMETIX.Toolbox.Tests
{
    public class ExceptionTests
    {
        private enum PluginError
        {
            PluginNotFound = 17
        }

        [Fact]
        public void DescribesAndChainsErrors()
        {
            var error = new OperationException(PluginError.PluginNotFound, "missing");
            // The display text puts the enum's numeric value and its upper-cased member name in
            // brackets, followed by a module name (PLUGIN for this enum) and the message.
            Assert.Equal("ERROR [17 | PLUGINNOTFOUND] in module [PLUGIN]: missing", error.DisplayText);

            var chained = new ChainedException("outer").Chain(error);
            Assert.Same(error, chained.Parent);

            // Creating an interface type with nothing registered throws a CreateException that
            // carries the requested type.
            var failed = Assert.Throws<TypeKernel.CreateException>(() => new TypeKernel().Create<IDisposable>());
            Assert.Equal(typeof(IDisposable), failed.FailedType);
            Assert.Equal("filePath", Assert.Throws<StringNullOrEmptyException>(() => new Config.XmlConfigReaderWriter<object>("")).ParamName);

            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, new ExecutableException("netsh failed"));
                // The stream must be rewound to 0 before deserializing, or reading starts at the
                // end.
                stream.Position = 0;
                Assert.Equal("netsh failed", ((ExecutableException)new BinaryFormatter().Deserialize(stream)).Message);
            }
        }
    }
}
