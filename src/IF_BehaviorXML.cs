/*
 * Holds the behaviour list and round-trips it through XmlSerializer: Init parses a whole XML
 * string and takes over the parsed list, and GetXML writes this object back.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;

//The interpreted behaviours, as saved in BehaviorData.xml and BehaviorData_2.xml
public class IF_BehaviorXML 
{
	public List<BehaviorData> BehaviorDataList = new List<BehaviorData>();

	//========================================================================================================================

	public void Init(string xml)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(IF_BehaviorXML));
		// Malformed XML makes Deserialize throw before the assignment, so the current list stays
		// as it was.
		BehaviorDataList = (serializer.Deserialize(new StringReader(xml)) as IF_BehaviorXML).BehaviorDataList;
	}

	public string GetXML()
	{
		StringWriter writer = new StringWriter();
		new XmlSerializer(typeof(IF_BehaviorXML)).Serialize(writer, this);
		return writer.ToString();
	}
}
