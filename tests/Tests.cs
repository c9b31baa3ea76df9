/*
 * Runs end-to-end translations with xUnit over the maps and files in the example folder. Run
 * builds a fresh CallTraduction on each call, writes to a temp file made for each test instance,
 * and reduces the outcome to null or the error text, so each test asserts on one value. The two
 * round-trip tests compare the output with the example file of the opposite format.
 */
#:package xunit.v3@3.2.2
#:project ../src/Traductor.csproj
#:property PublishAot=false
using System.Xml.Linq;
using SYRELIN.Traductor;
using Xunit;

public class TraductionTests
{
	/// <summary>
	/// The path is resolved from this script's folder, so the examples sit in a sibling directory.
	/// </summary>
	static string Example = Path.Combine((string)AppContext.GetData("EntryPointFileDirectoryPath")!, "..", "example");
	string Response = Path.GetTempFileName();

	// Returns null on success, else the Error of a failed RunTraduction.
	string? Run(string Sender, string Receiver, string DocumentId, string FileName, string Maps = "maps")
	{
		CallTraduction Traduction = new CallTraduction();
		Traduction.MapsPath = Path.Combine(Example, Maps);
		Traduction.FileNameResponse = Response;
		return Traduction.RunTraduction(Sender, Receiver, DocumentId, Path.Combine(Example, FileName)) ? null : Traduction.Error;
	}

	[Fact]
	public void XmlToTxtWritesTheOrderAsText()
	{
		Assert.Null(Run("Acme", "FHLogistica", "3A4", "order.xml"));
		Assert.Equal(File.ReadAllText(Path.Combine(Example, "order.txt")), File.ReadAllText(Response));
	}

	[Fact]
	public void TxtToXmlGivesTheOrderBack()
	{
		Assert.Null(Run("FHLogistica", "Acme", "3A4", "order.txt"));
		// Both sides are parsed and reserialized, so differences in XML declaration or indentation
		// do not fail the test.
		Assert.Equal(XElement.Load(Path.Combine(Example, "order.xml")).ToString(), XElement.Load(Response).ToString());
	}

	[Fact]
	public void FailuresReturnFalseWithTheError()
	{
		string Short = Path.GetTempFileName();
		File.WriteAllText(Short, "PO1001\n");
		Assert.Equal("Wrong Maps Folder", Run("Acme", "FHLogistica", "3A4", "order.xml", "none"));
		Assert.Equal("Transaction not defined", Run("Acme", "FHLogistica", "3A5", "order.xml"));
		Assert.Equal("Transaction not defined", Run("Acme", "Other", "3A4", "order.xml"));
		Assert.StartsWith("Data at the root level is invalid", Run("Acme", "FHLogistica", "3A4", "order.txt"));
		// A single six-character line is too short for the layout, so the fixed-width split fails.
		Assert.StartsWith("Index and length must refer", Run("FHLogistica", "Acme", "3A4", Short));
	}
}
