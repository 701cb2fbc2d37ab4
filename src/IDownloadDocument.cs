namespace com.garreza.aiutino.apiclient
{
    /// <summary>
    /// A downloaded file, given as its type, its file name and its raw bytes.
    /// </summary>
    public interface IDownloadDocument
    {
        string Type { get; }
        string FileName { get; }
        byte[] Content { get; }

        /// <summary>
        /// Decodes Content as UTF-8, which is only meaningful when the file holds text.
        /// </summary>
        string getContentAsUTF8String();
    }

    // https://spring.io/blog/2018/01/30/next-generation-pagination-in-spring-data-commons
    public interface IPaginatedItems<T>
    {
        // Returns the page content as List.
        System.Collections.Generic.List<T> getCurrentPage();
        // Returns the number of the current Page.
        int getPageNumber();
        // Returns the total amount of pages.
        int getTotalPages();
        // Returns the total amount of elements.
        int getTotalElements();
        // Returns if there's a next page.
        bool hasMorePages();
        // Returns the next Page.
        System.Collections.Generic.List<T> nextPage();
        // Returns the Page for a given pageNumber.
        System.Collections.Generic.List<T> getPage(int pageNumber);
    }
}
