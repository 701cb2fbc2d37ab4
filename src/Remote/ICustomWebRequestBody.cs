/*
 * Applies a body to an HttpWebRequest and returns that body's content as bytes.
 */
using System.Net;

namespace com.garreza.aiutino.apiclient.Remote
{
    interface ICustomWebRequestBody
    {
        byte[] applyToAndGetContent(HttpWebRequest wr);
    }
}
