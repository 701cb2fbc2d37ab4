/*
 * Holds a downloaded file's bytes, server-supplied file name and document type name, with a UTF-8
 * text view of the bytes.
 */
namespace com.garreza.aiutino.apiclient
{
    public class DownloadDocumentImpl : IDownloadDocument
    {
        public string Type { get; set; }

        public string FileName { get; set; }

        public byte[] Content { get; set; }

        public string getContentAsUTF8String()
        {
			return System.Text.Encoding.UTF8.GetString(Content);
		}
    }
}
