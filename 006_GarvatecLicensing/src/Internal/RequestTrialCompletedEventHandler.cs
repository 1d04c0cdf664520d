namespace Garvatec.Licensing.Internal
{
    /// <summary/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void RequestTrialCompletedEventHandler(object sender, RequestTrialCompletedEventArgs e);
}
