/*
 * Shared paging engine. It keeps one loaded page and its zero-based index, and loads lazily the
 * first time a count or the content is asked for. Subclasses supply the request through
 * callApiToLoadPage and extend getFilterUriParameters, to which the base contributes pageNum.
 * Public page numbers are one-based, while the index sent to the server is zero-based.
 */
using com.garreza.aiutino.apiclient.Exceptions;
using com.garreza.aiutino.apiclient.Remote;
using com.garreza.aiutino.apiclient.Remote.Models;
using System.Collections.Generic;
using System.Linq;

namespace com.garreza.aiutino.apiclient.Impl.Pageable
{
    abstract class PageableBase<TItem, TImpl> : IPaginatedItems<TItem> where TImpl : TItem
    {
        public SessionImpl Session { get; set; }
        /// <summary>
        /// Zero-based and starts at 0, so calling nextPage before any load fetches index 1, the
        /// second page.
        /// </summary>
        protected int CurrentPageIndex { get; set; }
        protected PageOfItem<TImpl> CurrentPage { get; set; }


        protected abstract PageOfItem<TImpl> callApiToLoadPage(int pageIndex);      


        protected PageableBase(SessionImpl session)
        {
            this.Session = session;
        }

        /// <summary>
        /// Converts the one-based pageNumber to an index, so getPage(1) loads index 0. Zero or
        /// negative input throws AitClientInvalidParameterException.
        /// </summary>
        public List<TItem> getPage(int pageNumber)
        {
            if (pageNumber <= 0) { throw new AitClientInvalidParameterException(nameof(pageNumber), pageNumber); }

            pageNumber--;
            loadPage(pageNumber);

            return getCurrentPage();
        }


        public int getPageNumber()
        {
            loadCurrentPageIfNeeded();
            // number is zero-based like pageNum, so number 0 is reported as page 1. With no page
            // loaded, it also reports 1.
            return (CurrentPage?.number ?? 0) + 1;
        }

        public int getTotalPages()
        {
            loadCurrentPageIfNeeded();
            return CurrentPage?.totalPages ?? 0;
        }

        public int getTotalElements()
        {
            loadCurrentPageIfNeeded();
            return CurrentPage?.totalElements ?? 0;
        }

        /// <summary>
        /// Compares the one-based page number with the total: page 2 of 3 gives true, and page 3 of
        /// 3 gives false.
        /// </summary>
        public bool hasMorePages() => getPageNumber() < getTotalPages();

        public List<TItem> nextPage()
        {
            loadPage(this.CurrentPageIndex + 1);
            return getCurrentPage();
        }

        public List<TItem> getCurrentPage()
        {
            loadCurrentPageIfNeeded();

            var result = new List<TItem>();
            // Builds a new list on each call and casts each TImpl to TItem, which the where clause
            // allows.
            if (CurrentPage != null) { result.AddRange(CurrentPage.content.Cast<TItem>()); }

            return result;
        }

        private void loadCurrentPageIfNeeded()
        {
            if (CurrentPage != null) { return; }
            loadPage(this.CurrentPageIndex);
        }

        /// <summary>
        /// Makes sure the session is logged in, then fetches. The index and page are stored only
        /// after the call returns, so a failed load leaves the previous page in place.
        /// </summary>
        private void loadPage(int pageIndex)
        {
            Session.open();

            var currentPage = callApiToLoadPage(pageIndex);

            this.CurrentPageIndex = pageIndex;
            this.CurrentPage = currentPage;
        }

        /// <summary>
        /// Base query part: the zero-based page index, sent as pageNum.
        /// </summary>
        protected virtual IEnumerable<KV> getFilterUriParameters(int pageIndex)
            => new[]
            {
                KV.C("pageNum", pageIndex)
            };
    }
}
