/*
 * Persists the best recorded route for each scene and car class in an XML file under the data
 * folder, which the constructor loads through XmlUtils. The layout runs from the root to an
 * element named after the scene, then a "Class_" element for the car class, then one Route
 * element. That Route element carries time and version attributes and holds one Position child
 * with X, Y and Z for each point. SaveData replaces the route only for a strictly faster lap and
 * writes the whole file. GetRoute and GetBestTime walk the same path and return null or
 * float.MaxValue when any level is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using S;

public class CarTrajectorySaver 
{
	private const string ROUTE_XML_TAG = "Route";
	private const string ROUTE_TIME_ATTRIBUTE_XML_TAG = "time";
	private const string ROUTE_VERSION_ATTRIBUTE_XML_TAG = "version";
	private const string POSITION_XML_TAG = "Position";
	private const string POSITION_ATTRIBUTE_X_XML_TAG = "X";
	private const string POSITION_ATTRIBUTE_Y_XML_TAG = "Y";
	private const string POSITION_ATTRIBUTE_Z_XML_TAG = "Z";

	private XmlDocument xmlDoc;
	private readonly string docPath = Application.dataPath + "/Misc/PlayerTrajectory.xml";
	/// <summary>
	/// Path.GetFileName keeps only the text after the last separator, so dataPath "C:/Game/Assets"
	/// with level "City" gives "City". The result is used as an element name and an XPath step, so
	/// it must be a valid XML name.
	/// </summary>
	private string SceneName
	{
		get
		{
			string path = Application.dataPath + "/" + Application.loadedLevelName;
			return Path.GetFileName(path);
		}
	}
		
	public CarTrajectorySaver()
	{
		xmlDoc = XmlUtils.GetXml(docPath);
	}
	
	public void SaveData(CarClass carClass, float lapTime, Vector3[] positions)
	{
		XmlElement root = xmlDoc.DocumentElement;
		XmlNode sceneNode = root.SelectSingleNode(SceneName);
		if (sceneNode == null)
		{
			sceneNode = xmlDoc.CreateNode(XmlNodeType.Element, SceneName, null);
			root.AppendChild(sceneNode);
		}

		// An enum value such as CarClass.SuperSport yields the element name "Class_SuperSport".
		XmlNode classNode = sceneNode.SelectSingleNode("Class_" + carClass);
		if (classNode == null)
		{
			classNode = xmlDoc.CreateNode(XmlNodeType.Element, "Class_" + carClass, null);
			sceneNode.AppendChild(classNode);
		}

		XmlNode saveNode = classNode.SelectSingleNode(ROUTE_XML_TAG);
		// A first route gets version 1; each faster replacement gets the stored version plus one.
		int version = 1;
		if(saveNode != null)
		{
			float time = float.Parse(saveNode.Attributes[ROUTE_TIME_ATTRIBUTE_XML_TAG].Value);
			// An equal or slower lap leaves the file untouched. With a stored 62.5, a lap of 62.5
			// returns here, while a lap of 61.0 removes the old Route and, if the stored version
			// was 3, writes version 4.
			if(lapTime >= time)
			{
				return;
			}
			else
			{
				version = int.Parse(saveNode.Attributes[ROUTE_VERSION_ATTRIBUTE_XML_TAG].Value) + 1;
				classNode.RemoveChild(saveNode);
			}
		}
	
		saveNode = xmlDoc.CreateNode(XmlNodeType.Element, ROUTE_XML_TAG, null);
		
		XmlAttribute timeAttrib = xmlDoc.CreateAttribute(ROUTE_TIME_ATTRIBUTE_XML_TAG);
		// Numbers are written with ToString and read with float.Parse, and both use the current
		// culture.
		timeAttrib.Value = lapTime.ToString();
		saveNode.Attributes.Append(timeAttrib);
		
		XmlAttribute versionAttrib = xmlDoc.CreateAttribute(ROUTE_VERSION_ATTRIBUTE_XML_TAG);
		versionAttrib.Value = version.ToString();
		saveNode.Attributes.Append(versionAttrib);

		foreach (Vector3 position in positions)
		{
			XmlNode trackerNode = xmlDoc.CreateNode(XmlNodeType.Element, POSITION_XML_TAG, null);
			XmlAttribute attribX = xmlDoc.CreateAttribute(POSITION_ATTRIBUTE_X_XML_TAG);
			XmlAttribute attribY = xmlDoc.CreateAttribute(POSITION_ATTRIBUTE_Y_XML_TAG);
			XmlAttribute attribZ = xmlDoc.CreateAttribute(POSITION_ATTRIBUTE_Z_XML_TAG);
			attribX.Value = position.x.ToString();
			attribY.Value = position.y.ToString();
			attribZ.Value = position.z.ToString();
			trackerNode.Attributes.Append(attribX);
			trackerNode.Attributes.Append(attribY);
			trackerNode.Attributes.Append(attribZ);
			saveNode.AppendChild(trackerNode);
		}
		RacingLog.Log("////////////////////////" + positions.Length + " points dumped/////////////////////////////////////");
		classNode.AppendChild(saveNode);
		xmlDoc.Save(docPath);
	}

	public Vector3[] GetRoute(CarClass carClass)
	{
		XmlElement root = xmlDoc.DocumentElement;
		if (!root.HasChildNodes)  
			return null;

		XmlNode sceneNode = root.SelectSingleNode(SceneName);
		if (sceneNode == null)  
			return null;

		XmlNode classNode = sceneNode.SelectSingleNode("Class_" + carClass);
		if (classNode == null)  
			return null;

		XmlNode saveNode = classNode.SelectSingleNode(ROUTE_XML_TAG);
		if (saveNode == null)  
			return null;

		List<Vector3> routePositions = new List<Vector3>();
		// Points whose coordinates fail to parse are logged and skipped, so the array can be
		// shorter than the saved point count. A Route with no points gives an empty array, not
		// null.
		foreach (XmlNode node in saveNode.ChildNodes)
		{
			try
			{
				Vector3 position = new Vector3(float.Parse(node.Attributes[POSITION_ATTRIBUTE_X_XML_TAG].Value),
				                               float.Parse(node.Attributes[POSITION_ATTRIBUTE_Y_XML_TAG].Value),
				                               float.Parse(node.Attributes[POSITION_ATTRIBUTE_Z_XML_TAG].Value));
				routePositions.Add(position);
			}
			catch(System.OverflowException)
			{
				RacingLog.LogError(SceneName + " - Class " + carClass + " position attribute is out of range");
			}
			catch(System.FormatException)
			{
				RacingLog.LogError(SceneName + " - Class " + carClass + " position attribute is invalid format");
			}
		}
		return routePositions.ToArray();
	}

	public float GetBestTime(CarClass carClass)
	{
		XmlElement root = xmlDoc.DocumentElement;
		// float.MaxValue stands for no saved time, so any real lap counts as better.
		float defaultTime = float.MaxValue;
		if (!root.HasChildNodes)  
			return defaultTime;
		
		XmlNode sceneNode = root.SelectSingleNode(SceneName);
		if (sceneNode == null)  
			return defaultTime;
		
		XmlNode classNode = sceneNode.SelectSingleNode("Class_" + carClass);
		if (classNode == null)  
			return defaultTime;
		
		XmlNode saveNode = classNode.SelectSingleNode(ROUTE_XML_TAG);
		if (saveNode == null)  
			return defaultTime;

		try
		{
			defaultTime = float.Parse(saveNode.Attributes[ROUTE_TIME_ATTRIBUTE_XML_TAG].Value);
		}
		catch(System.OverflowException)
		{
			RacingLog.LogError(SceneName + " - Class " + carClass + " time attribute is out of range");
		}
		catch(System.FormatException)
		{
			RacingLog.LogError(SceneName + " - Class " + carClass + " time attribute is invalid format");
		}
		return defaultTime;
	}

	public void ClearData()
	{
		XmlUtils.ClearDocument(xmlDoc, docPath);
	}
}
