/*
 * Public contract for a document inside an activity, with enums for its processing status and its
 * file kinds. getSource and getResult download the stored input and the produced output.
 */
using System;

namespace com.garreza.aiutino.apiclient
{
    public interface IDocument
    {
        string Id { get; }
        string ActivityId { get; }
        string Status { get; }
        string StatusDescription { get; }
        string SourceType { get; }
        string ResultType { get; }

        DateTime Created { get; }
        DateTime Updated { get; }

        IDownloadDocument getSource();
        IDownloadDocument getResult();

        public interface IPaginatedDocuments : IPaginatedItems<IDocument> { }
    }

    /// <summary>
    /// Names are sent as text in the minSt and maxSt query filters. getDocumentsFilters.Validate
    /// refuses UNKNWON.
    /// </summary>
    public enum DocumentStatus
    {
        NEW,
        READY,
        RUNNING,
        TEMPORARY_ISSUE,
        FINAL_ISSUE,
        CLOSED,
        UNKNWON,
    }
    public enum DocumentType
    {
        PDF,
        JSON,
        TXT,
        AUDIO,
        IMAGE,
        VIDEO,
        EXCEL,
        WORD,
        MAIL,
        ARCHIVE,
        XML
    }
}
