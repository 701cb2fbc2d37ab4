/*
 * Describes one multipart section and offers fluent builders that create it and can register it in
 * an AitClientRequestBodyMultipart under a field name.
 */
namespace com.garreza.aiutino.apiclient.Remote
{
    class AitClientRequestBodyPart
    {
		public class Builder
		{
			string _contentType;
			byte[] _content;
			bool _attachment;
			string _fileName;

			/// <summary>
			/// Creates a new part on every call; each part refers to the same content array, not a
			/// copy.
			/// </summary>
			public virtual AitClientRequestBodyPart build()
			{
				return new AitClientRequestBodyPart
				{
					Content = _content,
					ContentType = _contentType,
					FileName = _fileName,
					IsAttachment = _attachment
				};
			}

			/// <summary>
			/// Builds the part and stores it under key; a duplicate key makes the dictionary throw
			/// before anything is returned.
			/// </summary>
			public AitClientRequestBodyPart Add(string key, AitClientRequestBodyMultipart bmp)
			{
				var r = build();
				bmp.parts.Add(key, r);
                return r;
            }

			public Builder contentType(string contentType)
			{
				_contentType = contentType;
				return this;
			}

			public Builder content(byte[] content)
			{
				_content = content;
				return this;
			}

			public Builder attachment(bool attachment)
			{
				_attachment = attachment;
				return this;
			}

			public Builder fileName(string fileName)
			{
				_fileName = fileName;
				return this;
			}
		}

		/// <summary>
		/// Remembers the target body, as handed over by NewPart, so Add needs only the field name.
		/// </summary>
		public class BuilderLinked : Builder
		{
			AitClientRequestBodyMultipart _bmp;

			public BuilderLinked(AitClientRequestBodyMultipart bmp)
			{
				_bmp = bmp;
			}

            public AitClientRequestBodyPart Add(string key) { return Add(key, _bmp); }
        }

		public static Builder builder()
		{
			return new Builder();
		}

		public string ContentType;
		public byte[] Content;
		public bool IsAttachment;
		public string FileName;
    }
}
