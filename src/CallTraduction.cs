/*
 * Translates a file between XML and fixed text formats for a given sender, receiver and document
 * id. RunTraduction picks the direction, and GetMapFolderName finds the map folder by reading
 * maps.xml under MapsPath. Each translation writes to paths built from FileNameResponse, so
 * MapsPath and FileNameResponse must be set before the call. Exceptions are caught, their message
 * is kept in Error, and false is returned.
 */
using System;
using SYRELIN.RosettaNet;
using System.IO;
using System.Xml;

namespace SYRELIN.Traductor
{
	public class CallTraduction
	{
		private string _error;
		private string _filenameresultado = "";

		public string MapsPath
		{
			get { return _mapsPath; }
			set { _mapsPath = value; }
		}

		private string _mapsPath;

		public string Error
		{
			get { return _error; }
		}

		public string FileNameResponse
		{
			get { return _filenameresultado; }
			set { _filenameresultado = value; }
		}

		public CallTraduction()
		{
		}

		public bool RunTraduction(string Sender, string Reciver, string DocumentId, string FileName)
		{
			bool R = true;
			try
			{
				// Receiver is checked first, so when both sender and receiver are "FHLogistica"
				// the XML-to-text path is taken.
				if (Reciver == "FHLogistica")
					TraduceXMLToTxT(FileName, GetMapFolderName(Sender, Reciver, DocumentId));
				else
				{
					if (Sender == "FHLogistica")
						TraduceTxtToXml(FileName, GetMapFolderName(Sender, Reciver, DocumentId));
					else
						throw new ApplicationException("Transaction not defined");
				}
			}
			catch(Exception ex)
			{
				// Failures in the map lookup, the document check and the transforms all end here;
				// callers read Error after a false return.
				_error = ex.Message;
				R = false;
			}
			return R;
		}

		private void TraduceXMLToTxT(string FileName, string FolderMap)
		{
			string namespacexml = "";
			// Namespace.xml is optional; without it an empty string is passed to Transaction.
			if (System.IO.File.Exists(Path.Combine(FolderMap, "Namespace.xml"))) 
				namespacexml = Path.Combine(FolderMap, "Namespace.xml");

			Document Mensaje = new Document();
			Mensaje.CheckDocument(FileName);
			// An empty Message means CheckDocument reported no problem.
			if (Mensaje.Message == "")
			{
				new Transaction(FileName, namespacexml);
				Transform t = new Transform();
				t.ToTxt(FileName, FolderMap, FileNameResponse);
			}
			else
				throw new ApplicationException(Mensaje.Message);
		}

		private void TraduceTxtToXml(string FileName, string FolderMap)
		{
			SYRELIN.RosettaNet.FromTxt.Transform d = new SYRELIN.RosettaNet.FromTxt.Transform();
			// Runs in two steps through an intermediate file, and the second runs only if the
			// first succeeds; for example, FileNameResponse "out" writes "out.dat", then "out".
			if (d.GenArchivo(FileName, Path.Combine(FolderMap, "Layout.xml"), FileNameResponse + ".dat", ""))
			{
				SYRELIN.RosettaNet.ToXml.Transform t = new SYRELIN.RosettaNet.ToXml.Transform();
				t.GeneraArchivo(FileNameResponse + ".dat", Path.Combine(FolderMap, "Transform.xml"), FileNameResponse);
			}
			else
			{
				throw new ApplicationException(d.ErrorDescripcion);
			}
		}

		private string GetMapFolderName(string Sender, string Receiver, string TransactionId)
		{
			string mapsfile = Path.Combine(MapsPath, "maps.xml");

			if (!File.Exists(mapsfile)) throw new ApplicationException("Wrong Maps Folder");
			
			XmlDocument d = new XmlDocument();
			d.Load(mapsfile);
			XmlNode R = null;
			foreach (XmlNode m in d.SelectNodes("Maps/Map"))
			{
				XmlAttribute s = m.Attributes["sender"];
				XmlAttribute r = m.Attributes["receiver"];
				XmlAttribute i = m.Attributes["docid"];
				// Null arguments compare as empty strings, entries missing any of the three
				// attributes are skipped, and the first match wins.
				if (s != null && r != null && i != null
					&& s.Value == (Sender ?? "")
					&& r.Value == (Receiver ?? "")
					&& i.Value == (TransactionId ?? ""))
				{
					R = m;
					break;
				}
			}
			if (R==null) throw new ApplicationException("Transaction not defined");
			// The mapfolder value is combined with MapsPath, so a relative folder name resolves
			// under MapsPath.
			return Path.Combine(MapsPath, R.Attributes["mapfolder"].InnerText);
		}

	}
}
