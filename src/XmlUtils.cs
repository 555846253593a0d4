using System.IO;
using System.Xml;

public static class XmlUtils
{
	private const string ROOT_XML_TAG = "root";

	/// <summary>
	/// Loads the document at path. A missing file is created with an empty root element, its
	/// folder too.
	/// </summary>
	public static XmlDocument GetXml(string path)
	{
		XmlDocument doc = new XmlDocument();
		if (File.Exists(path))
		{
			doc.Load(path);
			return doc;
		}
		doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
		doc.AppendChild(doc.CreateElement(XmlUtils.ROOT_XML_TAG));
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
		doc.Save(path);
		return doc;
	}

	/// <summary>
	/// Removes everything under the root element and saves the document to path.
	/// </summary>
	public static void ClearDocument(XmlDocument doc, string path)
	{
		doc.DocumentElement.RemoveAll();
		doc.Save(path);
	}
}
