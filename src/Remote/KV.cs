/*
 * Builds URL query strings from key/value items: required items are always written, and optional
 * items are dropped when their value is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.garreza.aiutino.apiclient.Remote
{
    class KV
    {
        public string Key { get; private set; }

        public object Value { get; private set; }

        public bool Optional { get; private set; }

        public static KV C(string k, object v) { return new KV() { Key = k, Value = v, Optional = false }; }

        public static KV O(string k, object v) { return new KV() { Key = k, Value = v, Optional = true }; }

        public static KV[] A(params KV[] items) { return items; }

        public static string CreateUrlQuery(string addPrefix, IEnumerable<KV> items)
		{
			// Null becomes empty, DateTime uses the sortable s pattern and anything else uses
			// ToString; values are not URL-encoded.
			Func<object, string> UrlParamToString = v => 
			{
				if (v == null)
					return string.Empty;
				if (v is DateTime d)
					return d.ToString("s");
				return v.ToString();
            };
			// Example: prefix ? with C(page, 2), O(q, null) and C(x, null) gives ?page=2&x=; if no
			// item survives, the result is an empty string without the prefix.
			string query = string.Join("&", items.Where(item => !item.Optional || item.Value != null)
				.Select(itm => itm.Key + "=" + UrlParamToString(itm.Value) ).ToArray());
			if (!string.IsNullOrEmpty(query))
				query = addPrefix + query;
			return query;
		}

        public static implicit operator KV[](KV k) { return new KV[] { k }; }
	}
}
