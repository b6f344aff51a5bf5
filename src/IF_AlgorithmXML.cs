/*
 * Holds the editor's node list and round-trips it through XmlSerializer: Init parses a whole XML
 * string and takes over the parsed list, and GetXML writes this object back.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;

//The editor's node graph, as saved in AlgorithmData.xml
public class IF_AlgorithmXML 
{
	public List<AlgorithmData> AlgorithmDataList = new List<AlgorithmData>();

	//========================================================================================================================

	public void Init(string xml)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(IF_AlgorithmXML));
		// Malformed XML makes Deserialize throw before the assignment, so the current list stays
		// as it was.
		AlgorithmDataList = (serializer.Deserialize(new StringReader(xml)) as IF_AlgorithmXML).AlgorithmDataList;
	}

	public string GetXML()
	{
		StringWriter writer = new StringWriter();
		new XmlSerializer(typeof(IF_AlgorithmXML)).Serialize(writer, this);
		return writer.ToString();
	}
}
