/*
 * Builds a multipart/form-data request body from named parts and sets the matching Content-Type
 * header, with the same boundary, on the outgoing request. AitHttpClient calls
 * applyToAndGetContent when the body object implements ICustomWebRequestBody, then writes the
 * returned bytes as the request stream.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Text;

namespace com.garreza.aiutino.apiclient.Remote
{
    class AitClientRequestBodyMultipart : ICustomWebRequestBody
    {
        /// <summary>
        /// A fresh GUID per body, so boundaries differ between requests; the header and the body
        /// must use this same value.
        /// </summary>
        string Boundary = Guid.NewGuid().ToString();

		/// <summary>
		/// Keyed by form field name; adding a second part under an existing key throws.
		/// </summary>
		public IDictionary<string, AitClientRequestBodyPart> parts { get; } = new Dictionary<string, AitClientRequestBodyPart>();


		public byte[] applyToAndGetContent(HttpWebRequest wr)
        {
            wr.ContentType = "multipart/form-data; boundary=" + Boundary;
            return getContent();
        }

        public AitClientRequestBodyPart.BuilderLinked NewPart() { return new AitClientRequestBodyPart.BuilderLinked(this);  }
        
		/// <summary>
		/// Each part is written as --boundary, a Content-Disposition line with the name and an
		/// optional filename, a Content-Type line, a blank line, the raw bytes and CRLF; a closing
		/// --boundary-- line ends the body. Headers are UTF-8 encoded; a part with null Content
		/// throws.
		/// </summary>
		byte[] getContent()
		{
			MemoryStream stream = new MemoryStream();

			foreach (var kv in parts)
			{
                StringBuilder sb = new StringBuilder();
                var part = kv.Value;

				sb.Append("--");
                sb.Append(Boundary);
                sb.Append("\r\n");

                sb.Append("Content-Disposition: form-data; name=\"");
				sb.Append(kv.Key);
				sb.Append("\"");

				if (part.IsAttachment)
				{
					sb.Append("; ");
                    sb.Append(" filename=\"");
					sb.Append(part.FileName);
					sb.Append("\"");
                }

				sb.Append("\r\n");
                sb.Append("Content-Type: ");
				sb.Append(part.ContentType);
                sb.Append("\r\n");
                sb.Append("\r\n");

                var headerContentBytes = Encoding.UTF8.GetBytes(sb.ToString());
                stream.Write(headerContentBytes, 0, headerContentBytes.Length);
                stream.Write(part.Content, 0, part.Content.Length);
                stream.WriteByte(13);
				stream.WriteByte(10);
            }

			var footerContentBytes = Encoding.UTF8.GetBytes($"--{Boundary}--\r\n");
			stream.Write(footerContentBytes, 0, footerContentBytes.Length);

			return stream.ToArray();
		}
    }

}
