/*
 * Pages through the documents of one activity. It turns getDocumentsFilters into query parameters
 * and tags each loaded document with its activity id.
 */
using com.garreza.aiutino.apiclient.Remote;
using com.garreza.aiutino.apiclient.Remote.Models;
using System.Collections.Generic;
using System.Linq;
using static com.garreza.aiutino.apiclient.Remote.DateExtensions;
using static com.garreza.aiutino.apiclient.Remote.KV;

namespace com.garreza.aiutino.apiclient.Impl.Pageable
{
    internal class DocumentsInActivity : PageableBase<IDocument, DocumentImpl>, IDocument.IPaginatedDocuments
    {
        public DocumentsInActivity(ActivityImpl activity) : base(activity.Session) { this.FilterActivity = activity; }

        public ActivityImpl FilterActivity { get; private set; }
        public IActivity.getDocumentsFilters Filters { get; set; }

        protected override IEnumerable<KV> getFilterUriParameters(int pageIndex)
        {
            // Validation runs each time a page query is built, so an UNKNWON status fails at the
            // first page request, not when Filters is set.
            Filters?.Validate();
            // Status wins over the bounds. For example, Status = READY with MinStatus = NEW sends
            // minSt=READY and maxSt=READY.
            return base.getFilterUriParameters(pageIndex)
                .Union(new[]
                {
                    O("minSt", (Filters?.Status ?? Filters?.MinStatus)?.ToString()),
                    O("maxSt", (Filters?.Status ?? Filters?.MaxStatus)?.ToString()),
                    O("from", Filters?.From?.FloorToSeconds()),
                    O("to", Filters?.To?.CeilToSeconds()),
                });
        }

        protected override PageOfItem<DocumentImpl> callApiToLoadPage(int pageIndex)
        {
            var result = Session.apiClient.CallApi<PageOfItem<DocumentImpl>>(
                $"/activities/{this.FilterActivity.Id}/documents" + CreateUrlQuery("?", getFilterUriParameters(pageIndex)));
            // Each DocumentImpl gets its ActivityId from FilterActivity, because getSource and
            // getResult need it to build their paths.
            result.content.ForEach(d => d.ActivityId = FilterActivity?.Id);
            return result;
        }

    }
}
