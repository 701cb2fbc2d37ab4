// The library's example: dotnet run --project example -- <host> <port> <user> <password> <file>...
using System;
using System.IO;
using System.Linq;

namespace com.garreza.aiutino.apiclient.Example
{
    static class Program
    {
        static void Main(string[] args)
        {
            // Arguments 0 to 3 give host, port, user name and password, and int.Parse throws if
            // the port is not a number.
            var session = SessionBuilder.DefaultBuilder()
                .host(args[0]).port(int.Parse(args[1])).userName(args[2]).password(args[3])
                .build();
            Console.WriteLine(SdkVersion.Description);

            var workflows = session.getWorkflows();
            foreach (var w in workflows)
            {
                Console.WriteLine($"Workflow {w.Id}: {w.Name}");
            }

            // Assumes the session has at least one workflow and uses the first one listed.
            var workflow = workflows[0];
            // Only the ActivityId of the new activity is read, and it is passed to getActivity to
            // get the activity object used below.
            var activity = workflow.getActivity(workflow.addNewActivity("Example of " + DateTime.Now).ActivityId);
            Console.WriteLine($"Activity {activity.Id}: {activity.Name}");
            // Every argument after the fourth is a file path to upload.
            foreach (var file in args.Skip(4))
            {
                Console.WriteLine($"Uploaded {file} as {activity.uploadDocument(UploadingDocument.BuildFromFile(file)).Id}");
            }

            var documents = activity.getDocuments();
            // This loop has no condition, so the only exit is the hasMorePages check after each
            // page, which still prints the last page.
            for (var page = documents.getCurrentPage(); ; page = documents.nextPage())
            {
                foreach (var d in page)
                {
                    Console.WriteLine($"Document {d.Id}: {d.Status}, source {d.SourceType}");
                    // Only CLOSED documents have a result written, to the working directory, and
                    // the returned value is printed; others print their status description.
                    Console.WriteLine(d.StatusEnum() == DocumentStatus.CLOSED
                        ? "  result written to " + d.getResult().WriteToFile(Directory.GetCurrentDirectory())
                        : "  " + d.StatusDescription);
                }
                if (!documents.hasMorePages()) { break; }
            }
        }
    }
}
