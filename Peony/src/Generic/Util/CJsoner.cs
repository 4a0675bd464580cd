using System;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization.Json;

namespace Generic.Util {
	/// <summary>
	/// Parses JSON text into nested CCol: objects by key, arrays by position ("0", "1", ...),
	/// strings as string, numbers as double, true/false as bool, null as null.
	/// </summary>
	public class CJsoner {
		static public CCol Parse(string data) {
			byte[] buffer = Encoding.UTF8.GetBytes(data);
			using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(buffer, XmlDictionaryReaderQuotas.Max)) {
				return _toValue(XElement.Load(reader)) as CCol;
			}
		}

		static private object _toValue(XElement e) {
			string type = (string)e.Attribute("type");
			switch (type) {
				case "object":
					CCol o = new CCol();
					foreach (XElement child in e.Elements()) {
						XAttribute item = child.Attribute("item");
						string key = (item != null) ? item.Value : child.Name.LocalName;
						o[key] = _toValue(child);
					}
					return o;
				case "array":
					CCol a = new CCol();
					foreach (XElement child in e.Elements()) {
						a.Push(_toValue(child));
					}
					return a;
				case "number":
					return XmlConvert.ToDouble(e.Value);
				case "boolean":
					return XmlConvert.ToBoolean(e.Value);
				case "null":
					return null;
				default:
					return e.Value;
			}
		}
	}
}
