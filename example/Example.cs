/*
 * Runs one translation from the command line with maps from the folder beside this script,
 * printing the written file or the error.
 */
#:project ../src/Traductor.csproj
#:property PublishAot=false
using SYRELIN.Traductor;

// Arguments: Sender Receiver DocumentId File Response
CallTraduction Traduction = new CallTraduction();
Traduction.MapsPath = Path.Combine((string)AppContext.GetData("EntryPointFileDirectoryPath")!, "maps");
Traduction.FileNameResponse = args[4];
if (Traduction.RunTraduction(args[0], args[1], args[2], args[3]))
	Console.WriteLine("Written " + args[4]);
else
	Console.WriteLine(Traduction.Error);
