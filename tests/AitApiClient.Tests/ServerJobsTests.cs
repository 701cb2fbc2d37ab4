/*
 * Runs the client against the AitServer process that StubServer starts, which keeps its data in
 * memory and serves pages of two items. xUnit makes one StubServer for the whole class but a new
 * class instance, and so a new unopened session, for each test. Workflows, activities and
 * documents therefore carry over between tests. Tests that count documents make their own
 * activity, and only the paging test adds activities to wf-2.
 */
using com.garreza.aiutino.apiclient.Exceptions;
using com.garreza.aiutino.apiclient.Remote.Exceptions;
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using Xunit;

namespace com.garreza.aiutino.apiclient.Tests
{
    // The jobs that need the server, against the stand-in one; the activities' paging alone uses wf-2
    public class ServerJobsTests : IClassFixture<StubServer>
    {
        private readonly StubServer server;
        private readonly ISession session;

        public ServerJobsTests(StubServer server)
        {
            this.server = server;
            session = server.newSession();
        }

        [Fact]
        public void openAndCloseSession()
        {
            // After close, getWorkflows is expected to open the session again: the server answers
            // any path but the login only for a token it issued.
            session.open();
            Assert.True(session.IsOpen());
            session.close("done");
            Assert.False(session.IsOpen());
            Assert.NotEmpty(session.getWorkflows());
            Assert.True(session.IsOpen());
        }

        [Fact]
        public void loginRejectsUnknownUserAndWrongPassword()
        {
            // The server answers an unknown user with 404 USER_NOT_FOUND and a wrong password with
            // 401 WRONG_PASSWORD. The client is expected to raise its own exception for the first
            // and to carry the server's message in ServerWellKnownException for the second.
            Assert.Throws<SessionLoginException.SessionLoginUserNotFoundException>(() => server.newSession(userName: "nobody").open());
            var wrongPassword = server.newSession(password: "wrong");
            Assert.Equal("Wrong password for user demo", Assert.Throws<ServerWellKnownException>(() => wrongPassword.open()).Message);
            Assert.False(wrongPassword.IsOpen());
        }

        [Fact]
        public void readWorkflows()
        {
            Assert.Equal(new[] { "wf-1", "wf-2" }, session.getWorkflows().Select(w => w.Id));
            Assert.Equal("Contracts", session.getWorkflow("wf-2").Name);
            // Twenty missing-workflow lookups against a bound of five: if each 404 kept its
            // connection, the established connections to the server's port would pass the bound.
            for (var i = 0; i < 20; i++) { Assert.Throws<AitObjectNotFoundException>(() => session.getWorkflow("wf-none")); }
            // Each 404's response is released: no connection to the server is left open for it
            Assert.InRange(IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections()
                .Count(c => c.RemoteEndPoint.Port == server.Port && c.State == TcpState.Established), 0, 5);
        }

        [Fact]
        public void editWebHooksAndSave()
        {
            var workflow = session.getWorkflow("wf-1");
            workflow.addSuccessWebHook(workflow.getWebHookBuilder().url("http://localhost/done").method(IWebHook.WebHookMethod.POST).build());
            workflow.addErrorWebHook(workflow.getWebHookBuilder().url("http://localhost/failed").method(IWebHook.WebHookMethod.GET).build());
            // The added hooks reach the server only through save, whose PUT replaces the name and
            // both lists; reading wf-1 again shows what was stored.
            workflow.save();

            var saved = session.getWorkflow("wf-1");
            Assert.Equal(("http://localhost/done", IWebHook.WebHookMethod.POST), (saved.getSuccessWebHooks().Single().Url, saved.getSuccessWebHooks()[0].Method));
            Assert.Equal(("http://localhost/failed", IWebHook.WebHookMethod.GET), (saved.getErrorWebHooks().Single().Url, saved.getErrorWebHooks()[0].Method));

            // Removing both hooks and saving leaves wf-1 with empty lists again on the shared
            // server.
            saved.removeSuccessWebHook(saved.getSuccessWebHooks()[0]);
            saved.removeErrorWebHook(saved.getErrorWebHooks()[0]);
            saved.save();
            Assert.Empty(session.getWorkflow("wf-1").getSuccessWebHooks());
            Assert.Empty(session.getWorkflow("wf-1").getErrorWebHooks());
        }

        [Fact]
        public void addReadAndDeleteActivities()
        {
            var workflow = session.getWorkflow("wf-1");
            // addNewActivity gives back only the new id, so the activity is read again to check
            // its fields.
            var activity = workflow.getActivity(workflow.addNewActivity("May invoices").ActivityId);
            Assert.Equal(("May invoices", "wf-1"), (activity.Name, activity.WorkflowId));

            workflow.deleteActivity(activity);
            Assert.Throws<AitObjectNotFoundException>(() => workflow.getActivity(activity.Id));
            var id = workflow.addNewActivity("June invoices").ActivityId;
            workflow.deleteActivity(id);
            // The deleted id now gets a 404 from the server, surfacing as
            // AitObjectNotFoundException. Null for either overload gives ArgumentNullException.
            Assert.Throws<AitObjectNotFoundException>(() => workflow.deleteActivity(id));
            Assert.Throws<ArgumentNullException>(() => workflow.deleteActivity((IActivity)null));
            Assert.Throws<ArgumentNullException>(() => workflow.deleteActivity((string)null));
        }

        [Fact]
        public void pageThroughActivities()
        {
            var workflow = session.getWorkflow("wf-2");
            // Taken before the three are added, so the range from here to now holds exactly them;
            // the server compares creation times inclusively.
            var before = DateTime.Now;
            var names = new[] { "first", "second", "third" };
            foreach (var name in names) { workflow.addNewActivity(name); }

            var activities = workflow.getActivities(before, DateTime.Now);
            // Three activities at two per page: totalPages = (3 + 2 - 1) / 2 = 2, with first and
            // second on page one and third on page two.
            Assert.Equal((3, 2), (activities.getTotalElements(), activities.getTotalPages()));
            var firstPage = activities.getCurrentPage();
            Assert.True(activities.hasMorePages());
            var secondPage = activities.nextPage();
            // Client pages count from 1. After nextPage the number is 2, getPage(1) starts with
            // first, which the server serves as its page 0, and getPage(0) is rejected.
            Assert.Equal(2, activities.getPageNumber());
            Assert.False(activities.hasMorePages());
            Assert.Equal(names, firstPage.Concat(secondPage).Select(a => a.Name));
            Assert.Equal("first", activities.getPage(1)[0].Name);
            Assert.Throws<AitClientInvalidParameterException>(() => activities.getPage(0));

            // No other test adds to wf-2, so with no dates the total is still 3.
            Assert.Equal(3, workflow.getActivities().getTotalElements());
            Assert.Empty(workflow.getActivities(before.AddDays(-2), before.AddDays(-1)).getCurrentPage());
        }

        [Fact]
        public void uploadDocuments()
        {
            var activity = newActivity();
            var path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "notes.txt");
            File.WriteAllText(path, "hello");

            var fromFile = activity.uploadDocument(UploadingDocument.BuildFromFile(path));
            // The server settles a non-empty upload at once as CLOSED. The content type sent for
            // data.json is expected to read back as JSON even though upload passes
            // DocumentType.TXT.
            Assert.Equal(("CLOSED", "TXT"), (fromFile.Status, fromFile.SourceType));
            Assert.Equal("JSON", upload(activity, "data.json", "{}").SourceType);
            Assert.Throws<AitClientException>(() => UploadingDocument.BuildFromFile(Path.ChangeExtension(path, "unknown")));
        }

        [Fact]
        public void readListAndDeleteDocuments()
        {
            var activity = newActivity();
            var closed = upload(activity, "closed.txt", "some text");
            // An empty upload is marked FINAL_ISSUE at once, so both statuses are known without
            // waiting.
            var failed = upload(activity, "failed.txt", "");
            Assert.Equal(closed.Id, activity.getDocument(closed.Id).Id);
            Assert.Equal("FINAL_ISSUE", activity.getDocument(failed).Status);

            Assert.Equal(new[] { closed.Id }, ids(activity, new IActivity.getDocumentsFilters { Status = DocumentStatus.CLOSED }));
            // The server keeps documents whose status lies between MinStatus and MaxStatus. Only
            // the failed one matches, so FINAL_ISSUE is expected to sort below CLOSED in
            // DocumentStatus.
            Assert.Equal(new[] { failed.Id }, ids(activity, new IActivity.getDocumentsFilters { MinStatus = DocumentStatus.NEW, MaxStatus = DocumentStatus.FINAL_ISSUE }));
            // Both ids come back in upload order, the order in which the server stores them.
            Assert.Equal(new[] { closed.Id, failed.Id }, ids(activity, new IActivity.getDocumentsFilters { From = DateTime.Now.AddMinutes(-1), To = DateTime.Now }));
            Assert.Empty(ids(activity, new IActivity.getDocumentsFilters { From = DateTime.Now.AddMinutes(1) }));

            activity.deleteDocument(closed.Id);
            activity.deleteDocument(failed);
            Assert.Empty(ids(activity, null));
        }

        [Fact]
        public void documentFiltersAndIdsAreChecked()
        {
            var activity = newActivity();
            // These checks raise AitClientInvalidParameterException, unlike deleteActivity, which
            // throws ArgumentNullException for null.
            Assert.Throws<AitClientInvalidParameterException>(() => ids(activity, new IActivity.getDocumentsFilters { MaxStatus = DocumentStatus.UNKNWON }));
            Assert.Throws<AitClientInvalidParameterException>(() => activity.deleteDocument(""));
            Assert.Throws<AitClientInvalidParameterException>(() => activity.getDocument((IDocument)null));
        }

        [Fact]
        public void downloadSourceAndResult()
        {
            var activity = newActivity();
            var document = upload(activity, "source.txt", "to be processed");

            var source = document.getSource();
            Assert.Equal(("source.txt", "TXT", "to be processed"), (source.FileName, source.Type, source.getContentAsUTF8String()));
            // The server names a result after the source name without its extension plus
            // _result.json, keeping spaces and hyphens.
            Assert.Equal("my notes-1_result.json", upload(activity, "my notes-1.txt", "spaces and a hyphen").getResult().FileName);
            var result = document.getResult();
            Assert.Equal(DocumentType.JSON, result.TypeEnum());
            // "to be processed" is 15 bytes in UTF-8, the size the server writes into the result
            // JSON.
            Assert.Contains("\"size\":15", result.getContentAsUTF8String());
            var folder = Directory.CreateTempSubdirectory().FullName;
            // WriteToFile returns the path it wrote, under the result's own file name or, when one
            // is given, the name passed.
            Assert.Equal(result.Content, File.ReadAllBytes(result.WriteToFile(folder)));
            Assert.Equal(Path.Combine(folder, "copy.json"), result.WriteToFile(folder, "copy.json"));

            // An empty upload has no result, so the server answers 404.
            Assert.Throws<AitObjectNotFoundException>(() => upload(activity, "empty.txt", "").getResult());
        }

        [Fact]
        public void readStatusAndTypes()
        {
            var activity = newActivity();
            var closed = upload(activity, "page.html", "<p>hello</p>");
            Assert.Equal(DocumentStatus.CLOSED, closed.StatusEnum());
            Assert.True(closed.StatusEnum().IsDefinitive());
            Assert.Equal(DocumentType.TXT, closed.SourceTypeEnum());
            Assert.Equal(DocumentType.JSON, closed.ResultTypeEnum());

            var failed = upload(activity, "empty.txt", "");
            // FINAL_ISSUE counts as definitive like CLOSED, and a document with no result gives
            // null for its result type.
            Assert.True(failed.StatusEnum().IsDefinitive());
            Assert.Null(failed.ResultTypeEnum());
        }

        /// <summary>
        /// A fresh activity on wf-1 for each caller, so its document list starts empty whatever
        /// earlier tests uploaded.
        /// </summary>
        private IActivity newActivity()
        {
            var workflow = session.getWorkflow("wf-1");
            return workflow.getActivity(workflow.addNewActivity("documents").ActivityId);
        }

        /// <summary>
        /// Always passes DocumentType.TXT; the tests vary only the file name and the UTF-8 content.
        /// </summary>
        private static IDocument upload(IActivity activity, string fileName, string content)
            => activity.uploadDocument(UploadingDocument.BuildFromStream(new MemoryStream(Encoding.UTF8.GetBytes(content)), fileName, DocumentType.TXT));

        /// <summary>
        /// Reads only the first page, at most two items on this server. That is enough, as no test
        /// that calls it puts more than two documents in one activity.
        /// </summary>
        private static string[] ids(IActivity activity, IActivity.getDocumentsFilters filters)
            => activity.getDocuments(filters).getCurrentPage().Select(d => d.Id).ToArray();
    }
}
