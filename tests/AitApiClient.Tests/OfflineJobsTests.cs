/*
 * Checks the parts of the client that need no network. It covers what SessionBuilder.build
 * rejects, how status strings and content types map to the enums, how DateTime values round, and
 * the SDK's names, asserting on returned values or thrown exceptions.
 */
using com.garreza.aiutino.apiclient.Exceptions;
using com.garreza.aiutino.apiclient.Remote;
using System;
using Xunit;

namespace com.garreza.aiutino.apiclient.Tests
{
    // The jobs that need no server
    public class OfflineJobsTests
    {
        [Fact]
        public void buildSessionAndRejectWhatIsMissing()
        {
            // A local function, so each case starts from a fresh, complete builder and breaks just
            // one setting. Build on the complete builder gives a session that is not yet open.
            SessionBuilder builder() => SessionBuilder.DefaultBuilder().host("http://127.0.0.1").port(5080).userName("demo").password("demo-pass");

            Assert.False(builder().build().IsOpen());
            Assert.Throws<SessionBuildException.SessionBuildMissingHostException>(() => builder().host("").build());
            // Both ends just outside the TCP port range 1 to 65535 are expected to raise the
            // missing-port exception.
            Assert.Throws<SessionBuildException.SessionBuildMissingPortException>(() => builder().port(0).build());
            Assert.Throws<SessionBuildException.SessionBuildMissingPortException>(() => builder().port(65536).build());
            Assert.Throws<SessionBuildException.SessionBuildMissingUsernameException>(() => builder().userName(null).build());
            Assert.Throws<SessionBuildException.SessionBuildMissingPasswordException>(() => builder().password("").build());
        }

        [Fact]
        public void unknownStatusReadsAsUnknwon()
        {
            // ArchivedDocument reports a status string that StatusEnum does not map, and it is
            // expected to give UNKNWON for it rather than throw.
            Assert.Equal(DocumentStatus.UNKNWON, new ArchivedDocument().StatusEnum());
            Assert.False(DocumentStatus.RUNNING.IsDefinitive());
        }

        [Fact]
        public void mapFileNamesAndContentTypesToDocumentTypes()
        {
            // getContentType accepts a full name with an upper-case extension or a bare extension.
            // An unknown extension falls back to text/plain here, while
            // getDocumentTypeFromFileExtension gives null for it and an unknown content type reads
            // as TXT.
            Assert.Equal("application/pdf", ContentTypesUtilities.getContentType("report.PDF"));
            Assert.Equal("image/png", ContentTypesUtilities.getContentType("png"));
            Assert.Equal("text/plain", ContentTypesUtilities.getContentType("notes.unknown"));
            Assert.Equal(DocumentType.EXCEL, ContentTypesUtilities.getDocumentTypeFromFileExtension("sheet.xlsx"));
            Assert.Null(ContentTypesUtilities.getDocumentTypeFromFileExtension("notes.unknown"));
            Assert.Equal(DocumentType.AUDIO, ContentTypesUtilities.getDocumentTypeFromContentType("audio/mpeg"));
            Assert.Equal(DocumentType.TXT, ContentTypesUtilities.getDocumentTypeFromContentType("application/x-unknown"));
            Assert.Equal("application/zip", new UploadingDocument { FileName = "all.zip" }.getContentType());
            Assert.Equal(DocumentType.WORD, UploadingDocument.TryParseContentType("application/msword"));
        }

        [Fact]
        public void roundDates()
        {
            // Worked case 10:20:30.600: rounding to a second gives :31, as .600 is past half.
            // Rounding to an hour gives 10:00, as 20 minutes are under half, and Ceil lifts it to
            // 11:00.
            var date = new DateTime(2026, 12, 11, 10, 20, 30, 600);

            Assert.Equal(new DateTime(2026, 12, 11, 10, 20, 31), date.Round(TimeSpan.FromSeconds(1)));
            Assert.Equal(new DateTime(2026, 12, 11, 10, 0, 0), date.Round(TimeSpan.FromHours(1)));
            Assert.Equal(new DateTime(2026, 12, 11, 10, 0, 0), date.Floor(TimeSpan.FromHours(1)));
            Assert.Equal(new DateTime(2026, 12, 11, 11, 0, 0), date.Ceil(TimeSpan.FromHours(1)));
            Assert.Equal(new DateTime(2026, 12, 11, 10, 20, 30), date.FloorToSeconds());
            Assert.Equal(new DateTime(2026, 12, 11, 10, 20, 31), date.CeilToSeconds());
            // Ceiling a value already on a whole second leaves it unchanged instead of adding a
            // second.
            Assert.Equal(date.FloorToSeconds(), date.FloorToSeconds().CeilToSeconds());
        }

        [Fact]
        public void nameTheSdkAndItsApiVersion()
        {
            Assert.Equal("AitApiClient", SdkVersion.Name);
            Assert.Equal($"AitApiClient v. {SdkVersion.Version}", SdkVersion.Description);
            Assert.Equal("v1", AitClientConfiguration.Instance.API_VERSION);
        }

        /// <summary>
        /// Only Status matters; the other members return null or fixed values, as the test calls
        /// nothing but StatusEnum on it.
        /// </summary>
        private class ArchivedDocument : IDocument
        {
            public string Status => "ARCHIVED";
            public string Id => "1";
            public string ActivityId => "1";
            public string StatusDescription => null;
            public string SourceType => null;
            public string ResultType => null;
            public DateTime Created => DateTime.Now;
            public DateTime Updated => DateTime.Now;
            public IDownloadDocument getSource() => null;
            public IDownloadDocument getResult() => null;
        }
    }
}
