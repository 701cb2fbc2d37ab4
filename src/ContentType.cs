/*
 * Pairs one file extension with its MIME type string; the lookup table in ContentTypesUtilities is
 * built from these pairs.
 */
namespace com.garreza.aiutino.apiclient
{
    class ContentType
    {
        public ContentType() { }

        public ContentType(string extension, string contentType)
        {
            this.extension = extension;
            this.contentType = contentType;
        }

        public string extension { get; set; }

        public string contentType { get; set; }
    }
}
