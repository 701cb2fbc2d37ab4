/*
 * Client-side view of an activity that issues document calls against the activities/{Id}/documents
 * API paths through the session's HTTP client. Lookup and delete methods check that Id and the
 * document id are non-empty before any request, and the IDocument overloads unwrap the id and
 * delegate. Upload posts a multipart body and then fetches the created document with a second
 * request.
 */
using System;
using com.garreza.aiutino.apiclient.Remote;
using com.garreza.aiutino.apiclient.Impl.Pageable;
using com.garreza.aiutino.apiclient.Remote.Models;
using com.garreza.aiutino.apiclient.Exceptions;

namespace com.garreza.aiutino.apiclient.Impl
{
    internal class ActivityImpl : ImplClassBase, IActivity
    {
		public string Id { get; set; }

		public string WorkflowId { get; set; }

		public string Name { get; set; }

		public DateTime Created { get; set; }

		public string Status { get; set; }

		public void deleteDocument(string documentId)
		{
			if (String.IsNullOrEmpty(Id))
				throw new AitClientInvalidParameterException("Id", Id, "Missing id. A new Document can't be updated");
			if (String.IsNullOrEmpty(documentId))
				throw new AitClientInvalidParameterException("documentId", documentId, "Missing document id.");

			// Success yields no payload; VoidResponse only gives the generic call a type to
			// deserialize into.
			Session.apiClient.CallApi<VoidResponse>("/activities/" + Id + "/documents/" + documentId, httpMethod: AitHttpMethods.DELETE);
		}

		public void deleteDocument(IDocument document)
        {
            if (String.IsNullOrEmpty(document?.Id))
                throw new AitClientInvalidParameterException("document.Id", document?.Id, "Missing document id.");

            deleteDocument(document.Id);
        }

		public IDocument getDocument(string documentId)
        {
			if (String.IsNullOrEmpty(Id))
				throw new AitClientInvalidParameterException("Id", Id, "Missing id. A new Document can't be updated");
            if (String.IsNullOrEmpty(documentId))
                throw new ArgumentNullException("documentId");
            
            var r = Session.apiClient.CallApi<DocumentImpl>("/activities/" + Id + "/documents/" + documentId);
            // Records which activity the fetched document belongs to.
            r.ActivityId = Id;
            return r;
        }

		public IDocument getDocument(IDocument document)
		{
            if (String.IsNullOrEmpty(document?.Id))
                throw new AitClientInvalidParameterException("document.Id", document?.Id, "Missing document id.");
            return getDocument(document.Id);
		}

		public IDocument uploadDocument(UploadingDocument file)
		{
			var bodyMultipart = new Remote.AitClientRequestBodyMultipart();
            // Sent as a single form field named file, with the document's name and MIME type in
            // the part headers.
            bodyMultipart.parts.Add("file", file.ToAitClientRequestBodyPart());

			var resp = Session.apiClient.CallApi<UploadDocumentResponse>("/activities/" + Id + "/documents", bodyMultipart);
            // The upload response carries only the new id, so the full document is fetched with a
            // second GET.
            return getDocument(resp.documentId);
        }

		/// <summary>
		/// Returns a DocumentsInActivity bound to this activity; filters may be null.
		/// </summary>
		public IDocument.IPaginatedDocuments getDocuments(IActivity.getDocumentsFilters filters = null) => new DocumentsInActivity(this) 
		{ 
			Filters = filters 
		};
    }
}
