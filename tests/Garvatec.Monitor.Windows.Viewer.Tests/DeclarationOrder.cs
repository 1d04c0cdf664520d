using System.Collections.Generic;
using System.Linq;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace Garvatec.Monitor.Windows.Viewer.Tests
{
    /// <summary>
    /// Runs a class's tests in the order they are written, so that tests sharing one running program
    /// can end it last.
    /// </summary>
    public class DeclarationOrder : ITestCaseOrderer
    {
        /// <summary>
        /// The name the orderer attribute gives for this type.
        /// </summary>
        public const string TypeName = "Garvatec.Monitor.Windows.Viewer.Tests.DeclarationOrder";

        /// <summary>
        /// The assembly the orderer attribute gives for this type.
        /// </summary>
        public const string AssemblyName = "Garvatec.Monitor.Windows.Viewer.Tests";

        /// <summary>
        /// Orders the test cases by the place of their method in the class.
        /// </summary>
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(testCase => ((IReflectionMethodInfo)testCase.TestMethod.Method).MethodInfo.MetadataToken);
        }
    }
}
