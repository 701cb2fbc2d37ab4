/*
 * Concrete model objects behind the public interfaces, all of which reach the server through the
 * AitHttpClient owned by a SessionImpl. Objects loaded by the client carry that session through
 * ImplClassBase and use Session.apiClient for their own calls. SessionImpl logs in lazily:
 * getWorkflow and getWorkflows open it first, and paging objects call open before every page. The
 * token returned by login is what marks the session as open. Workflows edit their webhook lists in
 * memory and push them to the server with save.
 */
using com.garreza.aiutino.apiclient.Exceptions;
using com.garreza.aiutino.apiclient.Impl.Pageable;
using com.garreza.aiutino.apiclient.Remote;
using com.garreza.aiutino.apiclient.Remote.Exceptions;
using com.garreza.aiutino.apiclient.Remote.Models;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using static com.garreza.aiutino.apiclient.IActivity;
using static com.garreza.aiutino.apiclient.IWebHook;

namespace com.garreza.aiutino.apiclient
{
    namespace Impl
    {
        /// <summary>
        /// Document row as returned by the documents listing. DocumentsInActivity fills in
        /// ActivityId, because the download paths need it.
        /// </summary>
        internal class DocumentImpl : ImplClassBase, IDocument
        {
            public string Id { get; set; }
            public string ActivityId { get; set; }
            public string Status { get; set; }
            public string StatusDescription { get; set; }
            public string SourceType { get; set; }
            public string ResultType { get; set; }
            public DateTime Created { get; set; }
            public DateTime Updated { get; set; }

            /// <summary>
            /// Both downloads build their path from ActivityId and Id. For example, activity a1 and
            /// document d7 give /activities/a1/documents/d7/result.
            /// </summary>
            public IDownloadDocument getResult() => Session.apiClient.DownloadAttachment($"/activities/{ActivityId}/documents/{Id}/result");
            public IDownloadDocument getSource() => Session.apiClient.DownloadAttachment($"/activities/{ActivityId}/documents/{Id}/source");
        }

        /// <summary>
        /// Shared base that holds the owning session for objects built from server data.
        /// </summary>
        internal class ImplClassBase : ISessionContainer
        {
            internal SessionImpl Session { get; set; }

            /// <summary>
            /// Interface view of Session. The setter accepts only a SessionImpl, because the impl
            /// classes need its apiClient; any other ISession raises AitInvalidCastException.
            /// </summary>
            ISession ISessionContainer.Session
            {
                get => Session;
                set
                {
                    if (value is SessionImpl s)
                    {
                        Session = s;
                    }
                    else
                    {
                        throw new AitInvalidCastException(typeof(ISession), typeof(SessionImpl), "Session");
                    }
                }
            }
        }

        internal class SessionImpl : ISession
        {
            /// <summary>
            /// Number of login attempts open makes before it gives up.
            /// </summary>
            public const int OPEN_RETRY_COUNT = 3;
            private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

            public SessionImpl(string host, int port, string userName, string password)
            {
                this._host = host;
                this._port = port;
                this._userName = userName;
                this._password = password;

                // ENDPOINT joins host, port and API version, so host h and port 8080 give
                // h:8080/api/ followed by the API_VERSION from AitClientConfiguration.
                apiClient = new AitHttpClient(this)
                {
                    ENDPOINT = host + ":" + port + "/api/" + AitClientConfiguration.Instance.API_VERSION,
                };
            }

            internal string _host { get; private set; }
            internal int _port { get; private set; }
            internal string _userName { get; private set; }
            internal string _password { get; private set; }
            internal string StatusMessage { get; private set; }
            internal AitHttpClient apiClient { get; private set; }

            /// <summary>
            /// The session counts as open exactly while the client holds a non-empty token; close
            /// clears it.
            /// </summary>
            public bool IsOpen() => !string.IsNullOrEmpty(apiClient.SESSION_TOKEN);

            /// <summary>
            /// Tries to log in up to OPEN_RETRY_COUNT times. If no attempt succeeds, it throws a
            /// SessionLoginException carrying the last status message. A session that is already
            /// open returns at once.
            /// </summary>
            public void open()
            {
                if (IsOpen()) { return; }

                StatusMessage = "Opening connection...";
                // i is compared before it is incremented, so the body runs for i = 0, 1 and 2:
                // three attempts.
                for (int i = 0; i++ < OPEN_RETRY_COUNT;)
                {
                    try
                    {
                        loginAndSetToken();
                        StatusMessage = string.Empty;
                        return;
                    }
                    catch (ServerWellKnownException e)
                    {
                        // Known server errors are rethrown at once and are not retried.
                        _log.Debug("Remote login error " + e.ExceptionMessage);
                        StatusMessage = e.Message;
                        throw;
                    }
                    catch (SessionLoginException e)
                    {
                        _log.Debug($"Login error ", e);
                        StatusMessage = e.Message;

                        // An unknown user will not succeed on a retry, so that case is rethrown.
                        // Other login errors wait five seconds before the next attempt.
                        if (e is SessionLoginException.SessionLoginUserNotFoundException)
                        {
                            throw;
                        }
                        else
                        {
                            // Let's wait a bit
                            Thread.Sleep(5000);
                        }
                    }
                    catch (System.Net.WebException e)
                    {
                        // Network errors are logged and retried at once, with no pause.
                        _log.Error($"Login webException ", e);
                        StatusMessage = e.Message;
                    }
                    catch (Exception e)
                    {
                        // Any other error is also retried at once, with a generic status message.
                        _log.Error($"Login error ", e);
                        StatusMessage = "Unknown reason";
                    }
                }
                // Reached only after every attempt failed without rethrowing.
                throw new SessionLoginException(StatusMessage);
            }

            public void close(string reason)
            {
                // Dropping the token makes IsOpen false, so the next open logs in again. The
                // reason is kept in StatusMessage.
                apiClient.SESSION_TOKEN = null;
                StatusMessage = reason;
            }

            public IWorkflow getWorkflow(string workflowId)
            {
                if (!IsOpen()) { open(); }
                // Opens the session on demand before fetching.
                return apiClient.CallApi<WorkflowImpl>("/workflows/" + workflowId);
            }

            public IList<IWorkflow> getWorkflows()
            {
                if (!IsOpen()) { open(); }
                // The WorkflowImpl array is returned as the list through array covariance, so the
                // list is fixed-size: calling Add or Remove on it throws NotSupportedException.
                return apiClient.CallApi<WorkflowImpl[]>("/workflows");
            }

            /// <summary>
            /// Sends the credentials and stores the returned token. SessionLoginException.Factory
            /// turns HTTP error statuses into login-specific exceptions, which open then sorts into
            /// retry or stop.
            /// </summary>
            private void loginAndSetToken()
            {
                apiClient.SESSION_TOKEN = apiClient.CallApi<LoginResponse>("/auth/login", new LoginRequest
                {
                    userName = _userName,
                    userPass = _password
                }, commonStatusExceptions: SessionLoginException.Factory).token;
            }
        }

        internal class WebHookImpl : IWebHook
        {
            /// <summary>
            /// Serialises the method by name, for example POST rather than 1.
            /// </summary>
            [JsonConverter(typeof(StringEnumConverter))]
            public WebHookMethod Method { get; set; }
            public string Url { get; set; }

            /// <summary>
            /// Mutable builder. build makes a fresh WebHookImpl on each call, so one builder can
            /// produce several hooks. Fields left unset give GET, the enum's first value, and a
            /// null Url.
            /// </summary>
            internal class Builder : IWebHook.IBuilder
            {
                private WebHookMethod Method { get; set; }
                private string Url { get; set; }

                public IWebHook build() => new WebHookImpl() { Method = this.Method, Url = this.Url };

                public IWebHook.IBuilder method(WebHookMethod method)
                {
                    this.Method = method;
                    return this;
                }

                public IWebHook.IBuilder url(string url)
                {
                    this.Url = url;
                    return this;
                }
            }
        }

        /// <summary>
        /// Workflow as loaded from the server. save serialises its webhook lists as they stand.
        /// </summary>
        internal class WorkflowImpl : ImplClassBase, IWorkflow
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public List<WebHookImpl> SuccessWebHooks { get; set; }
            public List<WebHookImpl> ErrorWebHooks { get; set; }

            /// <summary>
            /// Accepts only WebHookImpl instances, because those are what the lists hold and
            /// serialise; anything else raises AitInvalidCastException.
            /// </summary>
            public void addErrorWebHook(IWebHook webHook)
            {
                if (webHook is WebHookImpl wh)
                {
                    this.ErrorWebHooks.Add(wh);
                }
                else
                {
                    throw new AitInvalidCastException(typeof(IWebHook), typeof(WebHookImpl), nameof(webHook));
                }
            }

            public void addSuccessWebHook(IWebHook webHook)
            {
                if (webHook is WebHookImpl wh)
                {
                    this.SuccessWebHooks.Add(wh);
                }
                else
                {
                    throw new AitInvalidCastException(typeof(IWebHook), typeof(WebHookImpl), nameof(webHook));
                }
            }

            /// <summary>
            /// Returns a copy, so changes to the returned array do not touch the workflow; use the
            /// add and remove methods instead.
            /// </summary>
            public IReadOnlyList<IWebHook> getErrorWebHooks() => this.ErrorWebHooks.ToArray();

            public IReadOnlyList<IWebHook> getSuccessWebHooks() => this.SuccessWebHooks.ToArray();

            /// <summary>
            /// List.Remove matches by reference here, because WebHookImpl does not override Equals.
            /// Pass an instance taken from getErrorWebHooks; a hook that is not in the list is
            /// ignored.
            /// </summary>
            public void removeErrorWebHook(IWebHook webHook)
            {
                if (webHook is WebHookImpl wh)
                {
                    this.ErrorWebHooks.Remove(wh);
                }
                else
                {
                    throw new AitInvalidCastException(typeof(IWebHook), typeof(WebHookImpl), nameof(webHook));
                }
            }

            public void removeSuccessWebHook(IWebHook webHook)
            {
                if (webHook is WebHookImpl wh)
                {
                    this.SuccessWebHooks.Remove(wh);
                }
                else
                {
                    throw new AitInvalidCastException(typeof(IWebHook), typeof(WebHookImpl), nameof(webHook));
                }
            }

            public IWebHook.IBuilder getWebHookBuilder() => new WebHookImpl.Builder();

            /// <summary>
            /// Sends the whole workflow, webhook lists included, with PUT to /workflows/{Id}. A
            /// workflow without an Id is refused before any call is made.
            /// </summary>
            public void save()
            {
                if (string.IsNullOrEmpty(Id))
                {
                    throw new AitClientInvalidParameterException(nameof(Id), Id, "Missing id. A new Workflow instance can't be updated");
                }
                Session.apiClient.CallApi<VoidResponse>("/workflows/" + this.Id, this, AitHttpMethods.PUT);
            }

            /// <summary>
            /// Only builds the paging object; no request is made until a page is asked for.
            /// </summary>
            public IActivity.IPaginatedActivities getActivities() => new ActivitiesInWorkFlow(this);

            public IActivity.IPaginatedActivities getActivities(DateTime from, DateTime to)
                => new ActivitiesInWorkFlow(this)
                {
                    FilterFrom = from,
                    FilterTo = to
                };

            /// <summary>
            /// Sends workflowId and name to /activities/ and returns the server's reply, which
            /// holds the new activity id.
            /// </summary>
            public IActivity.IActivityAddResponse addNewActivity(string name) =>
                Session.apiClient.CallApi<ActivityAddResponse>($"/activities/",
                    new
                    {
                        workflowId = this.Id,
                        name = name
                    });

            public IActivity getActivity(string activityId) => Session.apiClient.CallApi<ActivityImpl>($"/activities/{activityId}");

            /// <summary>
            /// Checks the argument for null, then deletes by its Id.
            /// </summary>
            public void deleteActivity(IActivity activity)
            {
                if (activity == null) { throw new ArgumentNullException(nameof(activity)); }
                this.deleteActivity(activity.Id);
            }

            public void deleteActivity(string activityId)
            {
                if (activityId == null) { throw new ArgumentNullException(nameof(activityId)); }
                // Issues a DELETE on /activities/{activityId}.
                Session.apiClient.CallApi<VoidResponse>($"/activities/{activityId}", httpMethod: AitHttpMethods.DELETE);
            }
        }
    }
}
