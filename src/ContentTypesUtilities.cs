/*
 * Maps file names or bare extensions to MIME types and document categories, and MIME types back to
 * categories, using one static table built lazily on first use. Every public lookup first calls
 * checkAndloadMap, then scans each category's list and returns the first case-insensitive match.
 * Extension lookups strip the dot through getExtensionFromFileName and fall back to treating the
 * whole input as an extension. A miss gives text/plain, TXT or null, depending on the method.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace com.garreza.aiutino.apiclient
{
    public static class ContentTypesUtilities
    {
        /// <summary>
        /// Category to extension/MIME pairs; null until checkAndloadMap fills it, then reused by
        /// every later call.
        /// </summary>
        static Dictionary<DocumentType, List<ContentType>> typesMap;

		/// <summary>
		/// Example: report.PDF gives extension PDF, which matches pdf ignoring case and returns
		/// application/pdf; archive.tar.gz gives gz, which is not listed, so the text/plain default
		/// comes back.
		/// </summary>
		public static string getContentType(string fileNameOrExtension)
		{
            checkAndloadMap();

            string extension = getExtensionFromFileName(fileNameOrExtension);
            // Input with no dot, such as a bare png, yields an empty extension, so the whole input
            // is compared instead; null input leaves extension null, matches nothing and ends at
            // the default.
            if (extension == null || extension.Length == 0)
                extension = fileNameOrExtension;
            
			foreach (var kv in typesMap)
			{
				foreach (var ct in kv.Value)
				{
					if (ct.extension.Equals(extension, StringComparison.OrdinalIgnoreCase))
						return ct.contentType;
				}
			}

			return "text/plain";
		}

        /// <summary>
        /// The MIME type is compared whole, so a value carrying parameters such as a charset suffix
        /// matches no entry and yields TXT. text/plain is listed three times, all under TXT, so the
        /// answer stays unique; application/octet-stream resolves to MAIL through its eml row.
        /// </summary>
        public static DocumentType getDocumentTypeFromContentType(string contentType) 
        {
			checkAndloadMap();

			foreach (var kv in typesMap)
			{
				foreach (var ct in kv.Value)
				{
					if (ct.contentType.Equals(contentType, StringComparison.OrdinalIgnoreCase))
						return kv.Key;
				}
			}
			return DocumentType.TXT;
		}

        /// <summary>
        /// Unlike getContentType, a miss returns null, so callers such as BuildFromFile can reject
        /// unknown extensions.
        /// </summary>
        public static DocumentType? getDocumentTypeFromFileExtension(string fileNameOrExtension)
        {
            checkAndloadMap();

            string extension = getExtensionFromFileName(fileNameOrExtension);
            if (extension == null || extension.Length == 0)
                extension = fileNameOrExtension;
            foreach (var kv in typesMap)
            {
                foreach (var ct in kv.Value)
                {
                    if (ct.extension.Equals(extension, StringComparison.OrdinalIgnoreCase))
                        return kv.Key;
                }
            }

            return null;
        }

        /// <summary>
        /// Path.GetExtension returns the last dot and what follows, e.g. .pdf for a/b.pdf, and the
        /// dot is removed here; no extension, or null input, gives an empty string.
        /// </summary>
        static string getExtensionFromFileName(string fileName)
        {
            string ext = Path.GetExtension(fileName);
            if (ext != null && ext.Length > 0 && ext[0] == '.')
                return ext.Substring(1);
            return "";
        }

        /// <summary>
        /// Builds the table only while typesMap is still null. Extensions are stored lowercase
        /// without dots; lookups ignore case.
        /// </summary>
        static void checkAndloadMap()
        {
			if (typesMap == null)
			{
				typesMap = new Dictionary<DocumentType, List<ContentType>>
				{
					{ DocumentType.TXT, new List<ContentType>
						{
							new ContentType("txt", "text/plain")
							,new ContentType("text", "text/plain")
							,new ContentType("tab", "text/plain")
							,new ContentType("ics", "text/calendar")
							,new ContentType("css", "text/css")
							,new ContentType("htm", "text/html")
							,new ContentType("html", "text/html")
							,new ContentType("js", "text/javascript")
							,new ContentType("csv", "text/csv")
						}
					},

					{ DocumentType.XML, new List<ContentType>
						{
							new ContentType("xml", "application/xml")
						}
					},

					{ DocumentType.JSON, new List<ContentType>
						{
							new ContentType("json", "application/json")
						}
					},

					{ DocumentType.PDF, new List<ContentType>
						{
							new ContentType("pdf", "application/pdf")
						}
					},

					{ DocumentType.IMAGE, new List<ContentType>
						{
							new ContentType("jpg", "image/jpeg")
							,new ContentType("gif", "image/gif")
							,new ContentType("png", "image/png")
							,new ContentType("svg", "image/svg+xml")
							,new ContentType("tiff", "image/tiff")
							,new ContentType("bmp", "image/bmp")
							,new ContentType("webp", "image/webp")
							,new ContentType("apng", "image/apng")
							,new ContentType("avif", "image/avif")
							,new ContentType("ico", "image/vnd.microsoft.icon")
						}
					},

					{ DocumentType.AUDIO, new List<ContentType>
						{
							new ContentType("mid", "audio/midi")
							,new ContentType("mp3", "audio/mpeg")
							,new ContentType("oga", "audio/ogg")
							,new ContentType("opus", "audio/opus")
							,new ContentType("wav", "audio/wav")
							,new ContentType("weba", "audio/webm")
							,new ContentType("amr", "audio/AMR")
						}
					},

					{ DocumentType.VIDEO, new List<ContentType>
						{
							new ContentType("avi", "video/x-msvideo")
							,new ContentType("mp4", "video/mp4")
							,new ContentType("mpg", "video/mpeg")
							,new ContentType("ogv", "video/ogg")
							,new ContentType("ts", "video/mp2t")
							,new ContentType("webm", "video/webm")
							,new ContentType("3gp", "video/3gpp")
							,new ContentType("3g2", "video/3gpp2")
						}
					},

					{ DocumentType.WORD, new List<ContentType>
						{
							new ContentType("doc", "application/msword")
							,new ContentType("docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document")
							,new ContentType("rtf", "application/rtf")
						}
					},

					{ DocumentType.EXCEL, new List<ContentType>
						{
							new ContentType("xls", "application/vnd.ms-excel")
							,new ContentType("xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet")
						}
					},

					{ DocumentType.MAIL, new List<ContentType>
						{
							new ContentType("eml", "application/octet-stream")
						}
					},

					{ DocumentType.ARCHIVE, new List<ContentType>
						{
							new ContentType("tar", "application/x-tar")
							,new ContentType("zip", "application/zip")
							,new ContentType("7z", "application/x-7z-compressed")
							,new ContentType("jar", "application/java-archive")
							,new ContentType("rar", "application/x-rar-compressed")
							,new ContentType("iso", "application/x-iso9660-image")
						}
					},
				};
			}
		}
	}
}
