using System.ComponentModel;

namespace Garvatec.Licensing.Internal
{
    /// <summary/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void ValidateRegistrationCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
