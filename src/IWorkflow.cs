/*
 * Public contract for a workflow: its success and error webhooks and the activities it owns. In
 * WorkflowImpl, the webhook add and remove methods only change the local lists, and save sends the
 * whole workflow to the server. Activities can be listed page by page, optionally within a date
 * range.
 */
using com.garreza.aiutino.apiclient.Exceptions;
using System;
using System.Collections.Generic;

namespace com.garreza.aiutino.apiclient
{
    public interface IWorkflow
    {
        string Id { get; }
        string Name { get; set; }

        IReadOnlyList<IWebHook> getSuccessWebHooks();
        IReadOnlyList<IWebHook> getErrorWebHooks();

        void addSuccessWebHook(IWebHook webHook);
        void removeSuccessWebHook(IWebHook webHook);
        void addErrorWebHook(IWebHook webHook);
        void removeErrorWebHook(IWebHook webHook);

        IWebHook.IBuilder getWebHookBuilder();

        void save();

        IActivity.IPaginatedActivities getActivities();
        IActivity.IPaginatedActivities getActivities(DateTime from, DateTime to);
        IActivity.IActivityAddResponse addNewActivity(string name);
        IActivity getActivity(string activityId);
        void deleteActivity(IActivity activity);
        void deleteActivity(string activityId);
    }
}
