// Stand-in for the Aiutino API server: the vendor's REST API can't be had here. This small ASP.NET Core
// minimal API keeps its data in memory and serves, under /api/v1, what AitApiClient calls and nothing more.
// It stands in for the document processing too: a non-empty upload is CLOSED at once, with a JSON result
// computed from its source; an empty one is a FINAL_ISSUE. Settings: appsettings.json, or the command line.
using System.Text.Json;
using System.Text.Json.Serialization;
using com.garreza.aiutino.apiclient;

var app = WebApplication.CreateBuilder(args).Build();
var userName = app.Configuration["UserName"];
var password = app.Configuration["Password"];
var pageSize = app.Configuration.GetValue<int>("PageSize");
var workflows = app.Configuration.GetSection("Workflows").Get<List<Workflow>>() ?? new List<Workflow>();
var activities = new List<Activity>();
var documents = new List<Document>();
var tokens = new HashSet<string>();
var gate = new SemaphoreSlim(1);

// One request at a time, and every path but the login needs a token that the login gave
app.Use(async (context, next) =>
{
    await gate.WaitAsync();
    try
    {
        string authorization = context.Request.Headers.Authorization;
        if (context.Request.Path != "/api/v1/auth/login" && !tokens.Contains(authorization?.Replace("Bearer ", "") ?? ""))
        {
            await error(401, "UNAUTHORIZED", "Log in first: no known session token").ExecuteAsync(context);
            return;
        }
        await next();
    }
    finally
    {
        gate.Release();
    }
});

var api = app.MapGroup("/api/v1");

api.MapPost("/auth/login", (LoginRequest login) =>
{
    if (login.UserName != userName) { return error(404, "USER_NOT_FOUND", $"User {login.UserName} not found"); }
    if (login.UserPass != password) { return error(401, "WRONG_PASSWORD", $"Wrong password for user {login.UserName}"); }
    var token = newId();
    tokens.Add(token);
    return Results.Ok(new { token });
});

api.MapGet("/workflows", () => workflows);
api.MapGet("/workflows/{id}", (string id) => workflow(id) is Workflow w ? Results.Ok(w) : notFound("Workflow", id));
api.MapPut("/workflows/{id}", (string id, Workflow changed) =>
{
    if (workflow(id) is not Workflow w) { return notFound("Workflow", id); }
    w.Name = changed.Name;
    w.SuccessWebHooks = changed.SuccessWebHooks ?? new List<WebHook>();
    w.ErrorWebHooks = changed.ErrorWebHooks ?? new List<WebHook>();
    return Results.Ok(w);
});

api.MapPost("/activities", (NewActivity request) =>
{
    if (workflow(request.WorkflowId) == null) { return notFound("Workflow", request.WorkflowId); }
    var a = new Activity { Id = newId(), WorkflowId = request.WorkflowId, Name = request.Name, Created = DateTime.Now, Status = "NEW" };
    activities.Add(a);
    return Results.Ok(new { activityId = a.Id });
});
api.MapGet("/activities", (int pageNum, string wf, string st, DateTime? from, DateTime? to) => workflow(wf) == null
    ? notFound("Workflow", wf)
    : page(activities.Where(a => a.WorkflowId == wf && (st == null || a.Status == st) && inRange(a.Created, from, to)), pageNum));
api.MapGet("/activities/{id}", (string id) => activity(id) is Activity a ? Results.Ok(a) : notFound("Activity", id));
api.MapDelete("/activities/{id}", (string id) =>
{
    if (activity(id) is not Activity a) { return notFound("Activity", id); }
    activities.Remove(a);
    documents.RemoveAll(d => d.ActivityId == id);
    return Results.Ok();
});

api.MapPost("/activities/{id}/documents", async (string id, HttpRequest request) =>
{
    if (activity(id) == null) { return notFound("Activity", id); }
    var file = (await request.ReadFormAsync()).Files["file"];
    if (file == null) { return error(400, "BAD_REQUEST", "No part named file"); }
    var content = new MemoryStream();
    await file.CopyToAsync(content);
    var d = new Document
    {
        Id = newId(), ActivityId = id, FileName = file.FileName, ContentType = file.ContentType, Content = content.ToArray(),
        SourceType = ContentTypesUtilities.getDocumentTypeFromContentType(file.ContentType).ToString(), Created = DateTime.Now,
    };
    process(d);
    documents.Add(d);
    return Results.Ok(new { documentId = d.Id });
});
api.MapGet("/activities/{id}/documents", (string id, int pageNum, DocumentStatus? minSt, DocumentStatus? maxSt, DateTime? from, DateTime? to) =>
    activity(id) == null
        ? notFound("Activity", id)
        : page(documents.Where(d => d.ActivityId == id && inRange(d.Created, from, to)
            && Enum.Parse<DocumentStatus>(d.Status) is var status
            && status >= (minSt ?? DocumentStatus.NEW) && status <= (maxSt ?? DocumentStatus.CLOSED)), pageNum));
api.MapGet("/activities/{aid}/documents/{id}", (string aid, string id) => document(aid, id) is Document d ? Results.Ok(d) : notFound("Document", id));
api.MapDelete("/activities/{aid}/documents/{id}", (string aid, string id) =>
{
    if (document(aid, id) is not Document d) { return notFound("Document", id); }
    documents.Remove(d);
    return Results.Ok();
});
api.MapGet("/activities/{aid}/documents/{id}/source", (string aid, string id) => document(aid, id) is Document d
    ? Results.File(d.Content, d.ContentType, d.FileName)
    : notFound("Document", id));
api.MapGet("/activities/{aid}/documents/{id}/result", (string aid, string id) => document(aid, id) is Document { Result: not null } d
    ? Results.File(d.Result, "application/json", Path.GetFileNameWithoutExtension(d.FileName) + "_result.json")
    : notFound("Result of document", id));

app.Run();

Workflow workflow(string id) => workflows.FirstOrDefault(w => w.Id == id);
Activity activity(string id) => activities.FirstOrDefault(a => a.Id == id);
Document document(string activityId, string id) => documents.FirstOrDefault(d => d.ActivityId == activityId && d.Id == id);
string newId() => Guid.NewGuid().ToString("N");
bool inRange(DateTime created, DateTime? from, DateTime? to) => (from == null || created >= from) && (to == null || created <= to);
IResult error(int status, string exceptionID, string message) => Results.Json(new { exceptionID, message }, statusCode: status);
IResult notFound(string what, string id) => error(404, "NOT_FOUND", $"{what} {id} not found");

// A Spring Data page, as the client's PageOfItem reads it
IResult page<T>(IEnumerable<T> items, int number)
{
    var all = items.ToList();
    var content = all.Skip(number * pageSize).Take(pageSize).ToList();
    int totalPages = (all.Count + pageSize - 1) / pageSize;
    return Results.Ok(new
    {
        content, number, size = pageSize, totalElements = all.Count, totalPages,
        first = number == 0, last = number + 1 >= totalPages, numberOfElements = content.Count, empty = content.Count == 0,
    });
}

// What the vendor's processing would do, at once: an empty file can't be processed
void process(Document d)
{
    d.Updated = DateTime.Now;
    if (d.Content.Length == 0)
    {
        d.Status = nameof(DocumentStatus.FINAL_ISSUE);
        d.StatusDescription = $"{d.FileName} is empty: there is nothing to process";
        return;
    }
    d.Status = nameof(DocumentStatus.CLOSED);
    d.ResultType = nameof(DocumentType.JSON);
    d.Result = JsonSerializer.SerializeToUtf8Bytes(new { fileName = d.FileName, contentType = d.ContentType, size = d.Content.Length });
}

record LoginRequest(string UserName, string UserPass);
record NewActivity(string WorkflowId, string Name);
record WebHook(string Method, string Url);

class Workflow
{
    public string Id { get; set; }
    public string Name { get; set; }
    public List<WebHook> SuccessWebHooks { get; set; } = new List<WebHook>();
    public List<WebHook> ErrorWebHooks { get; set; } = new List<WebHook>();
}

class Activity
{
    public string Id { get; set; }
    public string WorkflowId { get; set; }
    public string Name { get; set; }
    public DateTime Created { get; set; }
    public string Status { get; set; }
}

class Document
{
    public string Id { get; set; }
    public string Status { get; set; }
    public string StatusDescription { get; set; }
    public string SourceType { get; set; }
    public string ResultType { get; set; }
    public DateTime Created { get; set; }
    public DateTime Updated { get; set; }
    [JsonIgnore] public string ActivityId { get; set; }
    [JsonIgnore] public string FileName { get; set; }
    [JsonIgnore] public string ContentType { get; set; }
    [JsonIgnore] public byte[] Content { get; set; }
    [JsonIgnore] public byte[] Result { get; set; }
}
