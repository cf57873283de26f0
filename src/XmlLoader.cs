/*
 * Static helpers that turn objects into XML with XmlSerializer and back, reading from files or
 * Unity resources and writing files. Every load assigns its result through a ref parameter.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;

public class XmlLoader : MonoBehaviour {

	string data_dirPath;
	string data_foldername;
	public static void LoadXMLFromDirectory<T>(ref T saveObject,string filepath )
	{
		// A missing file is only logged, and saveObject is left unchanged.
		if(!File.Exists(filepath))
		{
			print(filepath+" not found");
			return ;
		}
		StreamReader file = File.OpenText(filepath);
		string FileStr = file.ReadToEnd ();
		file.Close ();
		
		string xmlString = FileStr;
		Debug.Log("File Read");
		saveObject=(T)DeserializeObject<T>(xmlString);
		Debug.Log("load save data");
	}
	public static void LoadXMLFromResource<T>(ref T saveObject, string FileName)
	{
		// FileName is a Resources path without extension and must name an existing text asset.
		TextAsset asset = (TextAsset)Resources.Load(FileName);
		
		string FileStr = asset.text;
		string xmlString = FileStr;
		Debug.Log("File Read");
		saveObject = (T)DeserializeObject<T>(xmlString);
		Debug.Log("load save data");
	}
	
	public static void SaveXMLFile<T>(ref T saveObject, string filepath)
	{
		string xmlString= SerializeObject<T>(saveObject);
		CreateXML(xmlString,filepath);
	}
	
	public static string ClassToXMLString<T>(ref T SaveObject)
	{
		return SerializeObject<T>(SaveObject);
		
	}
	public static void XMLStringToClass<T>(ref T SaveObject,string xmlString)
	{
		SaveObject = (T)DeserializeObject<T>(xmlString);
		
	}
	
	
	// Convert a UTF8 byte array to a string.
	private static string UTF8ByteArrayToString(byte[] characters)
	{      
		
		UTF8Encoding encoding = new UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		return (constructedString);
	}
	
	// Convert a string to a UTF8 byte array.
	private static byte[] StringToUTF8ByteArray(string pXmlString)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}
	
	// Here we deserialize it back into its original form                       
	private static object DeserializeObject<T>(string pXmlizedString)  {
		// The type parameter picks the serializer, so T must match the type the XML was written
		// from.
		XmlSerializer xs = new XmlSerializer(typeof(T));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));    
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);            
		XmlReaderSettings settings = new XmlReaderSettings();
		// DTDs are rejected and no resolver is set, so external entities and resources are never
		// fetched while reading.
		settings.DtdProcessing = DtdProcessing.Prohibit;
		settings.XmlResolver = null;
		XmlReader xmlReader = XmlReader.Create(memoryStream, settings);
		return xs.Deserialize(xmlReader);  
	}
	
	private static void CreateXML(string _data ,string _filepath)
	{
		
		StreamWriter writer;
		// An existing file is deleted first, so the new text replaces the old contents entirely.
		FileInfo t = new FileInfo(_filepath);
		
		if(!t.Exists)
		{
			writer = t.CreateText();
		}
		else
		{
			t.Delete();   
			writer = t.CreateText();
		}
		writer.Write(_data);
		writer.Close();
		Debug.Log("File written.");
	}
	
	// Here we serialize the object
	private static string SerializeObject<T>(object pObject) {   
		
		string XmlizedString = null;   
		MemoryStream memoryStream = new MemoryStream();   
		XmlSerializer xs = new XmlSerializer(typeof(T));   
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);  
		// The serializer writes UTF-8 into the memory stream, whose bytes are then decoded back
		// into a string.
		xs.Serialize(xmlTextWriter, pObject);   
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;   
		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());   
		return XmlizedString;  
	}
	
}
