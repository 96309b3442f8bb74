using Prism.Events;

namespace CustomBundleUI.Core.Events
{
    /// <summary>
    /// Carries the type name of the page to show.
    /// </summary>
    public class RequestWizardPageEvent : PubSubEvent<string> { }

    public class RequestPreviousPageEvent : PubSubEvent { }

    public class RequestErrorPageEvent : PubSubEvent<ErrorInfo> { }

    public class ErrorInfo
    {
        public string Header { get; set; }

        public string Message { get; set; }
    }
}
