/*
 * Checks and converts documents between XML and fixed-width text. Document and Transaction only
 * load their files as XML: Document turns a load failure into Message, while Transaction and both
 * XSLT transforms let exceptions escape. The XSLT transforms run a stylesheet over an input file
 * and write the result, while FromTxt.Transform builds a Records/Record tree, cutting each line
 * into fields named and sized by a layout file, and reports failure through its return value and
 * ErrorDescripcion.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace SYRELIN.RosettaNet
{
	public class Document
	{
		private string _message = "";

		public string Message
		{
			get { return _message; }
		}

		public void CheckDocument(string FileName)
		{
			try
			{
				new XmlDocument().Load(FileName);
				_message = "";
			}
			catch(Exception ex)
			{
				_message = ex.Message;
			}
		}
	}

	public class Transaction
	{
		public Transaction(string FileName, string NamespaceFile)
		{
			new XmlDocument().Load(FileName);
			if (NamespaceFile != "")
				new XmlDocument().Load(NamespaceFile);
		}
	}

	public class Transform
	{
		public void ToTxt(string FileName, string FolderMap, string FileNameResponse)
		{
			XslCompiledTransform x = new XslCompiledTransform();
			// The stylesheet is always Transform.xml inside FolderMap.
			x.Load(Path.Combine(FolderMap, "Transform.xml"));
			x.Transform(FileName, FileNameResponse);
		}
	}

	namespace FromTxt
	{
		public class Transform
		{
			private string _errordescripcion = "";

			public string ErrorDescripcion
			{
				get { return _errordescripcion; }
			}

			// Opcion is passed as "" by its only caller and has no meaning yet.
			public bool GenArchivo(string FileName, string LayoutFile, string FileNameResponse, string Opcion)
			{
				try
				{
					XmlDocument layout = new XmlDocument();
					layout.Load(LayoutFile);
					XmlDocument d = new XmlDocument();
					XmlElement records = (XmlElement)d.AppendChild(d.CreateElement("Records"));
					foreach (string line in File.ReadAllLines(FileName))
					{
						XmlElement record = (XmlElement)records.AppendChild(d.CreateElement("Record"));
						// p is the start column of the next field and restarts at zero on every
						// line.
						int p = 0;
						foreach (XmlElement f in layout.SelectNodes("Layout/Field"))
						{
							int l = int.Parse(f.GetAttribute("length"));
							// Fields are consecutive: lengths 6 and 10 take columns 0-5 and 6-15,
							// so a line shorter than their sum makes Substring throw, and the
							// catch turns that into false.
							record.AppendChild(d.CreateElement(f.GetAttribute("name"))).InnerText = line.Substring(p, l).Trim();
							p += l;
						}
					}
					d.Save(FileNameResponse);
					return true;
				}
				catch(Exception ex)
				{
					_errordescripcion = ex.Message;
					return false;
				}
			}
		}
	}

	namespace ToXml
	{
		public class Transform
		{
			public void GeneraArchivo(string FileName, string TransformFile, string FileNameResponse)
			{
				XslCompiledTransform x = new XslCompiledTransform();
				x.Load(TransformFile);
				x.Transform(FileName, FileNameResponse);
			}
		}
	}
}
