using System;
using Xunit;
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
            Assert.Equal("ERROR [17 | PLUGINNOTFOUND] in module [PLUGIN]: missing", error.DisplayText);

            var chained = new ChainedException("outer").Chain(error);
            Assert.Same(error, chained.Parent);

            var failed = Assert.Throws<TypeKernel.CreateException>(() => new TypeKernel().Create<IDisposable>());
            Assert.Equal(typeof(IDisposable), failed.FailedType);
            Assert.Equal("filePath", Assert.Throws<StringNullOrEmptyException>(() => new Config.XmlConfigReaderWriter<object>("")).ParamName);
        }
    }
}
