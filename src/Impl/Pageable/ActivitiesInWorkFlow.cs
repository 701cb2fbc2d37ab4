/*
 * Pages through the activities of one workflow, adding the workflow id, a status and a date range
 * to the paging query. The session comes from the workflow passed in, so that workflow must
 * already have one. Each page request goes to /activities with these parameters plus the pageNum
 * from PageableBase.
 */
using com.garreza.aiutino.apiclient.Remote;
using com.garreza.aiutino.apiclient.Remote.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using static com.garreza.aiutino.apiclient.Remote.DateExtensions;
using static com.garreza.aiutino.apiclient.Remote.KV;

namespace com.garreza.aiutino.apiclient.Impl.Pageable
{
    internal class ActivitiesInWorkFlow : PageableBase<IActivity, ActivityImpl>, IActivity.IPaginatedActivities
    {
        public ActivitiesInWorkFlow(WorkflowImpl workflow) : base(workflow.Session) { this.FilterWorkflow = workflow; }

        public WorkflowImpl FilterWorkflow { get; private set; }
        public DateTime? FilterFrom { get; set; }
        public DateTime? FilterTo { get; set; }
        public string FilterStatus { get; set; }

        /// <summary>
        /// FilterFrom passes through FloorToSeconds and FilterTo through CeilToSeconds before being
        /// sent; FilterStatus is sent as given.
        /// </summary>
        protected override IEnumerable<KV> getFilterUriParameters(int pageIndex)
            => base.getFilterUriParameters(pageIndex)
                .Union(new[]
                {
                    C("wf", FilterWorkflow.Id),
                    O("st", FilterStatus),
                    O("from", FilterFrom?.FloorToSeconds()),
                    O("to", FilterTo?.CeilToSeconds()),
                });

        protected override PageOfItem<ActivityImpl> callApiToLoadPage(int pageIndex)
            => Session.apiClient.CallApi<PageOfItem<ActivityImpl>>("/activities" + CreateUrlQuery("?", getFilterUriParameters(pageIndex)));
    }
}
