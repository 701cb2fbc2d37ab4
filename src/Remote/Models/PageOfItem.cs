/*
 * Mirrors one page of a paged JSON listing, with its items, paging position and totals.
 */
using System.Collections.Generic;
using System.Linq;

namespace com.garreza.aiutino.apiclient.Remote.Models
{
    class PageOfItem<T> : ISessionContainer
    {
		public class Sort
		{
			public bool empty { get; set; }
			public bool sorted { get; set; }
			public bool unsorted { get; set; }
		}

		public class Pageable
		{
			public Sort sort { get; set; }
			public int offset { get; set; }
			public int pageNumber { get; set; }
			public int pageSize { get; set; }
			public bool paged { get; set; }
			public bool unpaged { get; set; }
		}

		public List<T> content { get; set; }
		public Pageable pageable { get; set; }
		public bool last { get; set; }
		public int totalElements { get; set; }
		public int totalPages { get; set; }
		public int size { get; set; }
		public int number { get; set; }
		public Sort sort { get; set; }
		public bool first { get; set; }
		public int numberOfElements { get; set; }
		public bool empty { get; set; }

        /// <summary>
        /// Reading returns null; setting passes the session to each item that implements
        /// ISessionContainer, which is how CallApi&lt;T&gt; reaches the items of a page. A null
        /// content list is skipped.
        /// </summary>
        ISession ISessionContainer.Session 
        {
			get => null;
			set 
			{
				if (content != null)
					foreach (var c in content.OfType<ISessionContainer>())
						c.Session = value; 
			}
		}
    }
}
