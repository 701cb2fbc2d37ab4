/*
 * Public contract for one activity: upload, fetch, list and delete its documents. Listing takes an
 * optional getDocumentsFilters, whose date and status bounds become query parameters on every page
 * request. The nested IActivityAddResponse carries the id returned when a workflow adds an
 * activity. IPaginatedActivities is the page type that IWorkflow.getActivities returns.
 */
using com.garreza.aiutino.apiclient.Exceptions;
using System;

namespace com.garreza.aiutino.apiclient
{
    public interface IActivity
    {
        string Id { get; }
        string WorkflowId { get; }
        string Name { set; get; }
        DateTime Created { get; }
        String Status { get; }

        IDocument uploadDocument(UploadingDocument file);

        IDocument getDocument(string documentId);
        IDocument getDocument(IDocument document);
        IDocument.IPaginatedDocuments getDocuments(IActivity.getDocumentsFilters filters = null);
        void deleteDocument(IDocument document);
        void deleteDocument(string documentId);

        /// <summary>
        /// When Status is set, it overrides both MinStatus and MaxStatus in the request.
        /// </summary>
        public class getDocumentsFilters
        {
            public DateTime? From { get; set; }
            public DateTime? To { get; set; }
            public DocumentStatus? Status { get; set; }
            public DocumentStatus? MinStatus { get; set; }
            public DocumentStatus? MaxStatus { get; set; }

            /// <summary>
            /// Null fields pass. Only the UNKNWON value is rejected, with an
            /// AitClientInvalidParameterException that names the field.
            /// </summary>
            internal void Validate()
            {
                if (DocumentStatus.UNKNWON.Equals(Status)) { throw new AitClientInvalidParameterException(nameof(Status), Status); }
                if (DocumentStatus.UNKNWON.Equals(MinStatus)) { throw new AitClientInvalidParameterException(nameof(MinStatus), MinStatus); }
                if (DocumentStatus.UNKNWON.Equals(MaxStatus)) { throw new AitClientInvalidParameterException(nameof(MaxStatus), MaxStatus); }
            }
        }

        public interface IActivityAddResponse
        {
            string ActivityId { get; set; }
        }

        public interface IPaginatedActivities : IPaginatedItems<IActivity> { }
    }
}
