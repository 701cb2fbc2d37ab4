/*
 * Callback target, a URL plus GET or POST, attached to a workflow. Instances come from the builder
 * that IWorkflow.getWebHookBuilder returns.
 */
namespace com.garreza.aiutino.apiclient
{
    public interface IWebHook
    {
        WebHookMethod Method { get; set; }
        string Url { get; set; }

        public interface IBuilder
        {
            IWebHook.IBuilder url(string url);
            IWebHook.IBuilder method(WebHookMethod method);

            IWebHook build();
        }

        public enum WebHookMethod
        {
            GET,
            POST
        }
    }
}
