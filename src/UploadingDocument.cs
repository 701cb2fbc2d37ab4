/*
 * Holds a file to upload with its category and bytes, built from a stream or a file path, and
 * turns itself into a multipart attachment part for ActivityImpl.uploadDocument.
 */
using System.IO;
using com.garreza.aiutino.apiclient.Exceptions;
using com.garreza.aiutino.apiclient.Remote;

namespace com.garreza.aiutino.apiclient
{
    public class UploadingDocument
	{
		/// <summary>
		/// The MIME type comes from FileName's extension alone; Type plays no part.
		/// </summary>
		public string getContentType() 
		{
			return ContentTypesUtilities.getContentType(FileName);
		}

		public static DocumentType TryParseContentType(string contentType)
		{
			return ContentTypesUtilities.getDocumentTypeFromContentType(contentType);
        }

		public static UploadingDocument BuildFromStream(Stream inputStream, string FileName, DocumentType dtype)
		{
			return new UploadingDocument
			{
				Type = dtype,
				FileName = FileName,
                Content = AitHttpClient.CopyStreamToByteArray(inputStream),
            };
		}

		/// <summary>
		/// Example: /tmp/scan.png gives IMAGE, FileName scan.png and later MIME image/png; an
		/// unlisted extension throws before the file is opened.
		/// </summary>
		public static UploadingDocument BuildFromFile(string fullFilePath)
		{
            var dtype = ContentTypesUtilities.getDocumentTypeFromFileExtension(fullFilePath);
			if (dtype == null)
				throw new AitClientException("Uknown file extension: " + Path.GetExtension(fullFilePath) + "!");

			using (var fs = new FileStream(fullFilePath, FileMode.Open))
				return BuildFromStream(fs, Path.GetFileName(fullFilePath), dtype.Value);
        }

		public DocumentType Type { get; set; }

        public string FileName { get; set; }

		public byte[] Content { get; set; }

        internal AitClientRequestBodyPart ToAitClientRequestBodyPart()
		{
			return new AitClientRequestBodyPart
			{
				Content = Content,
                IsAttachment = true,
                FileName = FileName,
                ContentType = getContentType(),
            };
        }
	}
}
