/*
 * Receives only the new document id returned after an upload.
 */
namespace com.garreza.aiutino.apiclient.Remote.Models
{
    class UploadDocumentResponse
    {
        public string documentId { get; set; }
    }
}
