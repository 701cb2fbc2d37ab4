/*
 * Extension helpers that turn IDocument and IDownloadDocument string fields into enums and save
 * downloaded content to disk.
 */
using System;
using System.IO;

namespace com.garreza.aiutino.apiclient
{
	public static class Utilities
	{
		public static bool IsDefinitive(this DocumentStatus status)
		{
			return status == DocumentStatus.CLOSED || status == DocumentStatus.TEMPORARY_ISSUE
				|| status == DocumentStatus.FINAL_ISSUE;
		}

        public static DocumentStatus StatusEnum(this IDocument document)
		{
            // An unparseable or null status gives UNKNWON; Enum.TryParse here is case-sensitive
            // and also accepts numeric strings.
            return Enum.TryParse(document.Status, out DocumentStatus r) ? r : DocumentStatus.UNKNWON;
        }

		public static DocumentType? SourceTypeEnum(this IDocument document)
		{
			return Enum.TryParse(document.SourceType, out DocumentType r) ? (DocumentType?)r : null;
        }

        public static DocumentType? ResultTypeEnum(this IDocument document)
        {
            return Enum.TryParse(document.ResultType, out DocumentType r) ? (DocumentType?)r : null;
        }

        public static DocumentType? TypeEnum(this IDownloadDocument document)
        {
            return Enum.TryParse(document.Type, out DocumentType r) ? (DocumentType?)r : null;
        }

        public static string WriteToFile(this IDownloadDocument document, string folderPath, string overrideFileName = null)
		{
			// The extension is added only to the fallback name: with no override and no FileName,
			// a PDF download becomes defaultFileName.PDF in folderPath. An existing file is
			// overwritten.
			string fileName = Path.Combine(folderPath, overrideFileName ?? document.FileName ?? "defaultFileName" 
                + (document.TypeEnum() != null ? "." + document.TypeEnum().ToString() : ""));

			File.WriteAllBytes(fileName, document.Content);
			return fileName;
		}
	}
}
