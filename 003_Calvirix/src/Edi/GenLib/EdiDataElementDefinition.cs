/*
 * Keeps a fixed, in-memory catalogue of data element definitions and hands them out by string key.
 * Each definition carries a type code, a lower and upper bound, and a readable name. The catalogue
 * is built once, by the static field initializer, the first time the type is used. After that,
 * GetDefinition is the only way outside code reaches it: it returns the stored instance, or null
 * for an unknown key. The class itself checks no value against DeType, Min or Max, and ToString
 * renders one definition as a single bracketed line.
 */
using System;
using System.Collections.Generic;

namespace Calvirix.Edi.GenLib
{
	/// <summary>
	/// One definition record: a plain property bag with public setters and only the implicit
	/// parameterless constructor. Instances come from the static table below, or from any caller
	/// using new with an object initializer. An instance made with new and no initializer has null
	/// strings and zero bounds, and ToString still formats it without failing.
	/// </summary>
	public class EdiDataElementDefinition
	{
		/// <summary>
		/// Private table of every known definition, keyed by the same string as each entry's ID.
		/// The class never adds, removes or replaces entries after initialization. Lookups use the
		/// default string comparer, which is ordinal and case-sensitive, so "I01" matches but "i01"
		/// or "098" for "98" do not. Entries are added through the collection initializer's Add, so
		/// a repeated key throws ArgumentException during type initialization. That makes every
		/// later use of the class fail with TypeInitializationException. When adding an entry, give
		/// the key and ID the same text, reuse an existing DeType code and keep Min no greater than
		/// Max.
		/// </summary>
		static Dictionary<string, EdiDataElementDefinition> _Dictionary = new Dictionary<string, EdiDataElementDefinition>()
		{
			{
				"1005", new EdiDataElementDefinition()
				{
					ID = "1005",
DeType = "ID",
Min = 4,
Max = 4,
Name = 	"Hierarchical Structure Code"
				}
			},
			{
				"353", new EdiDataElementDefinition()
				{
					ID = "353",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Transaction Set Purpose Code"
				}
			},
			{
				"127", new EdiDataElementDefinition()
				{
					ID = "127",
DeType = "AN",
Min = 1,
Max = 30,
Name = 	"Reference Identification"
				}
			},
			{
				"373", new EdiDataElementDefinition()
				{
					ID = "373",
DeType = "DT",
Min = 8,
Max = 8,
Name = 	"Date"
				}
			},
			{
				"337", new EdiDataElementDefinition()
				{
					ID = "337",
DeType = "TM",
Min = 4,
Max = 8,
Name = 	"Time"
				}
			},
			{
				"640", new EdiDataElementDefinition()
				{
					ID = "640",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Transaction Type Code"
				}
			},
			{
				"98", new EdiDataElementDefinition()
				{
					ID = "98",
DeType = "ID",
Min = 2,
Max = 3,
Name = 	"Entity Identifier Code"
				}
			},
			{
				"1065", new EdiDataElementDefinition()
				{
					ID = "1065",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Entity Type Qualifier"
				}
			},
			{
				"1035", new EdiDataElementDefinition()
				{
					ID = "1035",
DeType = "AN",
Min = 1,
Max = 35,
Name = 	"Name Last Or Organization Name"
				}
			},
			{
				"1036", new EdiDataElementDefinition()
				{
					ID = "1036",
DeType = "AN",
Min = 1,
Max = 25,
Name = 	"Name First"
				}
			},
			{
				"1037", new EdiDataElementDefinition()
				{
					ID = "1037",
DeType = "AN",
Min = 1,
Max = 25,
Name = 	"Name Middle"
				}
			},
			{
				"1038", new EdiDataElementDefinition()
				{
					ID = "1038",
DeType = "AN",
Min = 1,
Max = 10,
Name = 	"Name Prefix"
				}
			},
			{
				"1039", new EdiDataElementDefinition()
				{
					ID = "1039",
DeType = "AN",
Min = 1,
Max = 10,
Name = 	"Name Suffix"
				}
			},
			{
				"66", new EdiDataElementDefinition()
				{
					ID = "66",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"ID Code Qualifier"
				}
			},
			{
				"67", new EdiDataElementDefinition()
				{
					ID = "67",
DeType = "AN",
Min = 2,
Max = 80,
Name = 	"ID Code"
				}
			},
			{
				"706", new EdiDataElementDefinition()
				{
					ID = "706",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Entity Relationship Code"
				}
			},
			{
				"366", new EdiDataElementDefinition()
				{
					ID = "366",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Contact Function Code"
				}
			},
			{
				"93", new EdiDataElementDefinition()
				{
					ID = "93",
DeType = "AN",
Min = 1,
Max = 60,
Name = 	"Name"
				}
			},
			{
				"365", new EdiDataElementDefinition()
				{
					ID = "365",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Communication Number Qualifier"
				}
			},
			{
				"364", new EdiDataElementDefinition()
				{
					ID = "364",
DeType = "AN",
Min = 1,
Max = 80,
Name = 	"Communication Number"
				}
			},
			{
				"443", new EdiDataElementDefinition()
				{
					ID = "443",
DeType = "AN",
Min = 1,
Max = 20,
Name = 	"Contact Inquiry Reference"
				}
			},
			{
				"628", new EdiDataElementDefinition()
				{
					ID = "628",
DeType = "AN",
Min = 1,
Max = 12,
Name = 	"Hierarchical ID Number"
				}
			},
			{
				"734", new EdiDataElementDefinition()
				{
					ID = "734",
DeType = "AN",
Min = 1,
Max = 12,
Name = 	"Hierarchical Parent ID Number"
				}
			},
			{
				"735", new EdiDataElementDefinition()
				{
					ID = "735",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Hierarchical Level Code"
				}
			},
			{
				"736", new EdiDataElementDefinition()
				{
					ID = "736",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Hierarchical Child Code"
				}
			},
			{
				"1221", new EdiDataElementDefinition()
				{
					ID = "1221",
DeType = "ID",
Min = 1,
Max = 3,
Name = 	"Provider Code"
				}
			},
			{
				"128", new EdiDataElementDefinition()
				{
					ID = "128",
DeType = "ID",
Min = 2,
Max = 3,
Name = 	"Reference Identification Qualifier"
				}
			},
			{
				"156", new EdiDataElementDefinition()
				{
					ID = "156",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"State Or Province Code"
				}
			},
			{
				"1222", new EdiDataElementDefinition()
				{
					ID = "1222",
DeType = "AN",
Min = 1,
Max = 3,
Name = 	"Provider Specialty Code"
				}
			},
			{
				"559", new EdiDataElementDefinition()
				{
					ID = "559",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Agency Qualifier Code"
				}
			},
			{
				"1073", new EdiDataElementDefinition()
				{
					ID = "1073",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Yes/No Condition or Response Code"
				}
			},
			{
				"1223", new EdiDataElementDefinition()
				{
					ID = "1223",
DeType = "ID",
Min = 3,
Max = 3,
Name = 	"Provider Organization Code"
				}
			},
			{
				"100", new EdiDataElementDefinition()
				{
					ID = "100",
DeType = "ID",
Min = 3,
Max = 3,
Name = 	"Currency Code"
				}
			},
			{
				"280", new EdiDataElementDefinition()
				{
					ID = "280",
DeType = "R",
Min = 4,
Max = 10,
Name = 	"Exchange Rate"
				}
			},
			{
				"669", new EdiDataElementDefinition()
				{
					ID = "669",
DeType = "ID",
Min = 3,
Max = 3,
Name = 	"Currency Market/Exchange Code"
				}
			},
			{
				"374", new EdiDataElementDefinition()
				{
					ID = "374",
DeType = "ID",
Min = 3,
Max = 3,
Name = 	"Date/Time Qualifier"
				}
			},
			{
				"166", new EdiDataElementDefinition()
				{
					ID = "166",
DeType = "AN",
Min = 1,
Max = 55,
Name = 	"Address Information"
				}
			},
			{
				"19", new EdiDataElementDefinition()
				{
					ID = "19",
DeType = "AN",
Min = 2,
Max = 30,
Name = 	"City Name"
				}
			},
			{
				"116", new EdiDataElementDefinition()
				{
					ID = "116",
DeType = "ID",
Min = 3,
Max = 15,
Name = 	"Postal Code"
				}
			},
			{
				"26", new EdiDataElementDefinition()
				{
					ID = "26",
DeType = "ID",
Min = 2,
Max = 3,
Name = 	"Country Code"
				}
			},
			{
				"309", new EdiDataElementDefinition()
				{
					ID = "309",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Location Qualifier"
				}
			},
			{
				"310", new EdiDataElementDefinition()
				{
					ID = "310",
DeType = "AN",
Min = 1,
Max = 30,
Name = 	"Location ID"
				}
			},
			{
				"1715", new EdiDataElementDefinition()
				{
					ID = "1715",
DeType = "ID",
Min = 1,
Max = 3,
Name = 	"Country Subdivision Code"
				}
			},
			{
				"352", new EdiDataElementDefinition()
				{
					ID = "352",
DeType = "AN",
Min = 1,
Max = 80,
Name = 	"Description"
				}
			},
			{
				"1138", new EdiDataElementDefinition()
				{
					ID = "1138",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Payer Responsibility Sequence Numbe"
				}
			},
			{
				"1069", new EdiDataElementDefinition()
				{
					ID = "1069",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Individual Relationship Code"
				}
			},
			{
				"1336", new EdiDataElementDefinition()
				{
					ID = "1336",
DeType = "ID",
Min = 1,
Max = 3,
Name = 	"Insurance Type Code"
				}
			},
			{
				"1143", new EdiDataElementDefinition()
				{
					ID = "1143",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Coordination Of Benefits Code"
				}
			},
			{
				"584", new EdiDataElementDefinition()
				{
					ID = "584",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Employment Status Code"
				}
			},
			{
				"1032", new EdiDataElementDefinition()
				{
					ID = "1032",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Claim Filing Indicator Code"
				}
			},
			{
				"1384", new EdiDataElementDefinition()
				{
					ID = "1384",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Patient Location Code"
				}
			},
			{
				"1220", new EdiDataElementDefinition()
				{
					ID = "1220",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Student Status Code"
				}
			},
			{
				"1250", new EdiDataElementDefinition()
				{
					ID = "1250",
DeType = "ID",
Min = 2,
Max = 3,
Name = 	"Date Time Period Format Qualifier"
				}
			},
			{
				"1251", new EdiDataElementDefinition()
				{
					ID = "1251",
DeType = "AN",
Min = 1,
Max = 35,
Name = 	"Date Time Period"
				}
			},
			{
				"355", new EdiDataElementDefinition()
				{
					ID = "355",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Unit or Basis for Measurement Code"
				}
			},
			{
				"81", new EdiDataElementDefinition()
				{
					ID = "81",
DeType = "R",
Min = 1,
Max = 10,
Name = 	"Weight"
				}
			},
			{
				"1068", new EdiDataElementDefinition()
				{
					ID = "1068",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Gender Code"
				}
			},
			{
				"1067", new EdiDataElementDefinition()
				{
					ID = "1067",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Marital Status Code"
				}
			},
			{
				"1109", new EdiDataElementDefinition()
				{
					ID = "1109",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Race or Ethnicity Code"
				}
			},
			{
				"1270", new EdiDataElementDefinition()
				{
					ID = "1270",
DeType = "ID",
Min = 1,
Max = 3,
Name = 	"Code List Qualifier Code"
				}
			},
			{
				"1271", new EdiDataElementDefinition()
				{
					ID = "1271",
DeType = "AN",
Min = 1,
Max = 30,
Name = 	"Industry Code"
				}
			},
			{
				"1066", new EdiDataElementDefinition()
				{
					ID = "1066",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Citizenship Status Code"
				}
			},
			{
				"659", new EdiDataElementDefinition()
				{
					ID = "659",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Basis Of Verification Code"
				}
			},
			{
				"380", new EdiDataElementDefinition()
				{
					ID = "380",
DeType = "R",
Min = 1,
Max = 15,
Name = 	"Quantity"
				}
			},
			{
				"1028", new EdiDataElementDefinition()
				{
					ID = "1028",
DeType = "AN",
Min = 1,
Max = 38,
Name = 	"Claim Submitter's Identifier"
				}
			},
			{
				"782", new EdiDataElementDefinition()
				{
					ID = "782",
DeType = "R",
Min = 1,
Max = 18,
Name = 	"Monetary Amount"
				}
			},
			{
				"1343", new EdiDataElementDefinition()
				{
					ID = "1343",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Non-institutional Claim Type Code"
				}
			},
			{
				"1331", new EdiDataElementDefinition()
				{
					ID = "1331",
DeType = "AN",
Min = 1,
Max = 2,
Name = 	"Facility Code Value"
				}
			},
			{
				"1332", new EdiDataElementDefinition()
				{
					ID = "1332",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Facility Code Qualifier"
				}
			},
			{
				"1325", new EdiDataElementDefinition()
				{
					ID = "1325",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Claim Frequency Type Code"
				}
			},
			{
				"1359", new EdiDataElementDefinition()
				{
					ID = "1359",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Provider Accept Assignment Code"
				}
			},
			{
				"1363", new EdiDataElementDefinition()
				{
					ID = "1363",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Release Of Information Code"
				}
			},
			{
				"1351", new EdiDataElementDefinition()
				{
					ID = "1351",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Patient Signature Source Code"
				}
			},
			{
				"1362", new EdiDataElementDefinition()
				{
					ID = "1362",
DeType = "ID",
Min = 2,
Max = 3,
Name = 	"Related-Causes Code"
				}
			},
			{
				"1366", new EdiDataElementDefinition()
				{
					ID = "1366",
DeType = "ID",
Min = 2,
Max = 3,
Name = 	"Special Program Code"
				}
			},
			{
				"1338", new EdiDataElementDefinition()
				{
					ID = "1338",
DeType = "ID",
Min = 1,
Max = 3,
Name = 	"Level of Service Code"
				}
			},
			{
				"1360", new EdiDataElementDefinition()
				{
					ID = "1360",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Provider Agreement Code"
				}
			},
			{
				"1029", new EdiDataElementDefinition()
				{
					ID = "1029",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Claim Status code"
				}
			},
			{
				"1383", new EdiDataElementDefinition()
				{
					ID = "1383",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Claim Submission Reason Code"
				}
			},
			{
				"1514", new EdiDataElementDefinition()
				{
					ID = "1514",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Delay Reason Code"
				}
			},
			{
				"755", new EdiDataElementDefinition()
				{
					ID = "755",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Report Type Code"
				}
			},
			{
				"756", new EdiDataElementDefinition()
				{
					ID = "756",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Report Transmission Code"
				}
			},
			{
				"757", new EdiDataElementDefinition()
				{
					ID = "757",
DeType = "N0",
Min = 1,
Max = 2,
Name = 	"Report Copies Needed"
				}
			},
			{
				"704", new EdiDataElementDefinition()
				{
					ID = "704",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Paperwork/Report Action Code"
				}
			},
			{
				"1525", new EdiDataElementDefinition()
				{
					ID = "1525",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Request Category Code"
				}
			},
			{
				"1166", new EdiDataElementDefinition()
				{
					ID = "1166",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Contract Type Code"
				}
			},
			{
				"332", new EdiDataElementDefinition()
				{
					ID = "332",
DeType = "R",
Min = 1,
Max = 6,
Name = 	"Percent in Decimal Format"
				}
			},
			{
				"338", new EdiDataElementDefinition()
				{
					ID = "338",
DeType = "R",
Min = 1,
Max = 6,
Name = 	"Terms Discount Percent"
				}
			},
			{
				"799", new EdiDataElementDefinition()
				{
					ID = "799",
DeType = "AN",
Min = 1,
Max = 30,
Name = 	"Version Identifier"
				}
			},
			{
				"522", new EdiDataElementDefinition()
				{
					ID = "522",
DeType = "ID",
Min = 1,
Max = 3,
Name = 	"Amount Qualifier Code"
				}
			},
			{
				"478", new EdiDataElementDefinition()
				{
					ID = "478",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Credit/Debit Flag Code"
				}
			},
			{
				"449", new EdiDataElementDefinition()
				{
					ID = "449",
DeType = "AN",
Min = 1,
Max = 80,
Name = 	"Fixed Format Information"
				}
			},
			{
				"1333", new EdiDataElementDefinition()
				{
					ID = "1333",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Record Format Code"
				}
			},
			{
				"1018", new EdiDataElementDefinition()
				{
					ID = "1018",
DeType = "R",
Min = 1,
Max = 15,
Name = 	"Exponent"
				}
			},
			{
				"649", new EdiDataElementDefinition()
				{
					ID = "649",
DeType = "R",
Min = 1,
Max = 10,
Name = 	"Multiplier"
				}
			},
			{
				"363", new EdiDataElementDefinition()
				{
					ID = "363",
DeType = "ID",
Min = 3,
Max = 3,
Name = 	"Note Reference Code"
				}
			},
			{
				"1316", new EdiDataElementDefinition()
				{
					ID = "1316",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Ambulance Transport Code"
				}
			},
			{
				"1317", new EdiDataElementDefinition()
				{
					ID = "1317",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Ambulance Transport Reason Code"
				}
			},
			{
				"609", new EdiDataElementDefinition()
				{
					ID = "609",
DeType = "N0",
Min = 1,
Max = 9,
Name = 	"Count"
				}
			},
			{
				"1367", new EdiDataElementDefinition()
				{
					ID = "1367",
DeType = "ID",
Min = 2,
Max = 3,
Name = 	"Subluxation Level Code"
				}
			},
			{
				"1342", new EdiDataElementDefinition()
				{
					ID = "1342",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Nature Of Condition Code"
				}
			},
			{
				"1136", new EdiDataElementDefinition()
				{
					ID = "1136",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Code Category"
				}
			},
			{
				"1321", new EdiDataElementDefinition()
				{
					ID = "1321",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Condition Indicator"
				}
			},
			{
				"1473", new EdiDataElementDefinition()
				{
					ID = "1473",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Pricing Methodology"
				}
			},
			{
				"118", new EdiDataElementDefinition()
				{
					ID = "118",
DeType = "R",
Min = 1,
Max = 9,
Name = 	"Rate"
				}
			},
			{
				"234", new EdiDataElementDefinition()
				{
					ID = "234",
DeType = "AN",
Min = 1,
Max = 48,
Name = 	"Product/Service ID"
				}
			},
			{
				"235", new EdiDataElementDefinition()
				{
					ID = "235",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Product/Service ID Qualifier"
				}
			},
			{
				"901", new EdiDataElementDefinition()
				{
					ID = "901",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Reject Reason Code"
				}
			},
			{
				"1526", new EdiDataElementDefinition()
				{
					ID = "1526",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Policy Compliance Code"
				}
			},
			{
				"1527", new EdiDataElementDefinition()
				{
					ID = "1527",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Exception Code"
				}
			},
			{
				"1033", new EdiDataElementDefinition()
				{
					ID = "1033",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Claim Adjustment Group Code"
				}
			},
			{
				"1034", new EdiDataElementDefinition()
				{
					ID = "1034",
DeType = "ID",
Min = 1,
Max = 5,
Name = 	"Claim Adjustment Reason Code"
				}
			},
			{
				"954", new EdiDataElementDefinition()
				{
					ID = "954",
DeType = "R",
Min = 1,
Max = 10,
Name = 	"Percentage as Decimal"
				}
			},
			{
				"554", new EdiDataElementDefinition()
				{
					ID = "554",
DeType = "N0",
Min = 1,
Max = 6,
Name = 	"Assigned Number"
				}
			},
			{
				"1339", new EdiDataElementDefinition()
				{
					ID = "1339",
DeType = "AN",
Min = 2,
Max = 2,
Name = 	"Procedure Modifier"
				}
			},
			{
				"1365", new EdiDataElementDefinition()
				{
					ID = "1365",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Service Type Code"
				}
			},
			{
				"1328", new EdiDataElementDefinition()
				{
					ID = "1328",
DeType = "N0",
Min = 1,
Max = 2,
Name = 	"Diagnosis Code Pointer"
				}
			},
			{
				"1340", new EdiDataElementDefinition()
				{
					ID = "1340",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Multiple Procedure Code"
				}
			},
			{
				"1364", new EdiDataElementDefinition()
				{
					ID = "1364",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Review Code"
				}
			},
			{
				"1341", new EdiDataElementDefinition()
				{
					ID = "1341",
DeType = "AN",
Min = 1,
Max = 2,
Name = 	"National or Local Assigned Review Value"
				}
			},
			{
				"1327", new EdiDataElementDefinition()
				{
					ID = "1327",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Copay Status Code"
				}
			},
			{
				"1334", new EdiDataElementDefinition()
				{
					ID = "1334",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Health Care Professional Shortage Area Code"
				}
			},
			{
				"1337", new EdiDataElementDefinition()
				{
					ID = "1337",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Level of Care Code"
				}
			},
			{
				"594", new EdiDataElementDefinition()
				{
					ID = "594",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Frequency Code"
				}
			},
			{
				"923", new EdiDataElementDefinition()
				{
					ID = "923",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Prognosis Code"
				}
			},
			{
				"1322", new EdiDataElementDefinition()
				{
					ID = "1322",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Certification Type Code"
				}
			},
			{
				"1335", new EdiDataElementDefinition()
				{
					ID = "1335",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Insulin Dependent Code"
				}
			},
			{
				"737", new EdiDataElementDefinition()
				{
					ID = "737",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Measurement Reference ID Code"
				}
			},
			{
				"738", new EdiDataElementDefinition()
				{
					ID = "738",
DeType = "ID",
Min = 1,
Max = 3,
Name = 	"Measurement Qualifier"
				}
			},
			{
				"739", new EdiDataElementDefinition()
				{
					ID = "739",
DeType = "R",
Min = 1,
Max = 20,
Name = 	"Measurement Value"
				}
			},
			{
				"740", new EdiDataElementDefinition()
				{
					ID = "740",
DeType = "R",
Min = 1,
Max = 20,
Name = 	"Range Minimum"
				}
			},
			{
				"741", new EdiDataElementDefinition()
				{
					ID = "741",
DeType = "R",
Min = 1,
Max = 20,
Name = 	"Range Maximum"
				}
			},
			{
				"935", new EdiDataElementDefinition()
				{
					ID = "935",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Measurement Significance Code"
				}
			},
			{
				"936", new EdiDataElementDefinition()
				{
					ID = "936",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Measurement Attribute Code"
				}
			},
			{
				"752", new EdiDataElementDefinition()
				{
					ID = "752",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Surface/Layer/Postiion Code"
				}
			},
			{
				"1373", new EdiDataElementDefinition()
				{
					ID = "1373",
DeType = "ID",
Min = 2,
Max = 4,
Name = 	"Measurement Method or Device"
				}
			},
			{
				"350", new EdiDataElementDefinition()
				{
					ID = "350",
DeType = "AN",
Min = 1,
Max = 20,
Name = 	"Assigned Identification"
				}
			},
			{
				"687", new EdiDataElementDefinition()
				{
					ID = "687",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Class Of Trade Code"
				}
			},
			{
				"236", new EdiDataElementDefinition()
				{
					ID = "236",
DeType = "ID",
Min = 3,
Max = 3,
Name = 	"Price Identifier Code"
				}
			},
			{
				"212", new EdiDataElementDefinition()
				{
					ID = "212",
DeType = "R",
Min = 1,
Max = 17,
Name = 	"Unit Price"
				}
			},
			{
				"648", new EdiDataElementDefinition()
				{
					ID = "648",
DeType = "ID",
Min = 3,
Max = 3,
Name = 	"Price Multiplier Qualifier"
				}
			},
			{
				"639", new EdiDataElementDefinition()
				{
					ID = "639",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Basis of Unit Price Code"
				}
			},
			{
				"499", new EdiDataElementDefinition()
				{
					ID = "499",
DeType = "AN",
Min = 1,
Max = 10,
Name = 	"Condition Value"
				}
			},
			{
				"289", new EdiDataElementDefinition()
				{
					ID = "289",
DeType = "N0",
Min = 1,
Max = 2,
Name = 	"Multipe Price Quantity"
				}
			},
			{
				"1315", new EdiDataElementDefinition()
				{
					ID = "1315",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Admission Type Code"
				}
			},
			{
				"1314", new EdiDataElementDefinition()
				{
					ID = "1314",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Admission Source Code"
				}
			},
			{
				"1352", new EdiDataElementDefinition()
				{
					ID = "1352",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Patient Status Code"
				}
			},
			{
				"1345", new EdiDataElementDefinition()
				{
					ID = "1345",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Nursing Home Residential Status Code"
				}
			},
			{
				"1371", new EdiDataElementDefinition()
				{
					ID = "1371",
DeType = "R",
Min = 1,
Max = 10,
Name = 	"Unit Rate"
				}
			},
			{
				"143", new EdiDataElementDefinition()
				{
					ID = "143",
DeType = "ID",
Min = 3,
Max = 3,
Name = 	"Transaction Set ID Code"
				}
			},
			{
				"329", new EdiDataElementDefinition()
				{
					ID = "329",
DeType = "AN",
Min = 4,
Max = 9,
Name = 	"Transaction Set Control Number"
				}
			},
			{
				"1705", new EdiDataElementDefinition()
				{
					ID = "1705",
DeType = "AN",
Min = 1,
Max = 35,
Name = 	"Implementation Convention Reference"
				}
			},
			{
				"96", new EdiDataElementDefinition()
				{
					ID = "96",
DeType = "N0",
Min = 1,
Max = 10,
Name = 	"Number Of Included Segments"
				}
			},
			{
				"479", new EdiDataElementDefinition()
				{
					ID = "479",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Functional Identifier Code"
				}
			},
			{
				"142", new EdiDataElementDefinition()
				{
					ID = "142",
DeType = "AN",
Min = 2,
Max = 15,
Name = 	"Application Sender's Code"
				}
			},
			{
				"124", new EdiDataElementDefinition()
				{
					ID = "124",
DeType = "AN",
Min = 2,
Max = 15,
Name = 	"Application Receiver's Code"
				}
			},
			{
				"28", new EdiDataElementDefinition()
				{
					ID = "28",
DeType = "N0",
Min = 1,
Max = 9,
Name = 	"Group Control Number"
				}
			},
			{
				"455", new EdiDataElementDefinition()
				{
					ID = "455",
DeType = "ID",
Min = 1,
Max = 2,
Name = 	"Responsible Agency Code"
				}
			},
			{
				"480", new EdiDataElementDefinition()
				{
					ID = "480",
DeType = "AN",
Min = 1,
Max = 12,
Name = 	"Version/Release/Industry Identifier Code"
				}
			},
			{
				"97", new EdiDataElementDefinition()
				{
					ID = "97",
DeType = "N0",
Min = 1,
Max = 6,
Name = 	"Number Of Transaction Sets Included"
				}
			},
			{
				"I01", new EdiDataElementDefinition()
				{
					ID = "I01",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Authorization Information Qualifier"
				}
			},
			{
				"I02", new EdiDataElementDefinition()
				{
					ID = "I02",
DeType = "AN",
Min = 10,
Max = 10,
Name = 	"Authorization Information"
				}
			},
			{
				"I03", new EdiDataElementDefinition()
				{
					ID = "I03",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Security Information Qualifier"
				}
			},
			{
				"I04", new EdiDataElementDefinition()
				{
					ID = "I04",
DeType = "AN",
Min = 10,
Max = 10,
Name = 	"Security Information"
				}
			},
			{
				"I05", new EdiDataElementDefinition()
				{
					ID = "I05",
DeType = "ID",
Min = 2,
Max = 2,
Name = 	"Interchange ID Qualifier"
				}
			},
			{
				"I06", new EdiDataElementDefinition()
				{
					ID = "I06",
DeType = "AN",
Min = 15,
Max = 15,
Name = 	"Interchange Sender ID"
				}
			},
			{
				"I07", new EdiDataElementDefinition()
				{
					ID = "I07",
DeType = "AN",
Min = 15,
Max = 15,
Name = 	"Interchange Receiver ID"
				}
			},
			{
				"I08", new EdiDataElementDefinition()
				{
					ID = "I08",
DeType = "DT",
Min = 6,
Max = 6,
Name = 	"Interchange Date"
				}
			},
			{
				"I09", new EdiDataElementDefinition()
				{
					ID = "I09",
DeType = "TM",
Min = 4,
Max = 4,
Name = 	"Interchange Time"
				}
			},
			{
				"I65", new EdiDataElementDefinition()
				{
					ID = "I65",
DeType = "AN",
Min = 1,
Max = 1,
Name = 	"Repetition Separator/Interchange Control Standards ID"
				}
			},
			{
				"I11", new EdiDataElementDefinition()
				{
					ID = "I11",
DeType = "ID",
Min = 5,
Max = 5,
Name = 	"Interchange Control Version Number"
				}
			},
			{
				"I12", new EdiDataElementDefinition()
				{
					ID = "I12",
DeType = "N0",
Min = 9,
Max = 9,
Name = 	"Interchange Control Number"
				}
			},
			{
				"I13", new EdiDataElementDefinition()
				{
					ID = "I13",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Acknowledgment Requested"
				}
			},
			{
				"I14", new EdiDataElementDefinition()
				{
					ID = "I14",
DeType = "ID",
Min = 1,
Max = 1,
Name = 	"Interchange Usage Indicator"
				}
			},
			{
				"I15", new EdiDataElementDefinition()
				{
					ID = "I15",
DeType = "AN",
Min = 1,
Max = 1,
Name = 	"Component Element Separator"
				}
			},
			{
				"I16", new EdiDataElementDefinition()
				{
					ID = "I16",
DeType = "N0",
Min = 1,
Max = 5,
Name = 	"Number Of Included Functional Groups"
				}
			},
		};

		/// <summary>
		/// Identifier of the definition, kept as a string because the table mixes digit-only keys
		/// such as "373" with letter-prefixed ones such as "I08". For table entries it repeats the
		/// dictionary key, but GetDefinition searches by the key and never reads this property. If
		/// a new entry's key and ID differ, a lookup by the key returns an object whose ID shows
		/// the other text. ToString prints it first.
		/// </summary>
		public string ID { get; set; }

		/// <summary>
		/// Short type code copied verbatim from the table; the entries here use "ID", "AN", "DT",
		/// "TM", "R" and "N0". It is a free string, so nothing in this class stops an entry from
		/// carrying a code no other code expects. Entries sharing a code can still differ in
		/// bounds: "373" and "I08" both use "DT" with bounds 8/8 and 6/6. DeType and the bounds
		/// together describe an element.
		/// </summary>
		public string DeType { get; set; }

		/// <summary>
		/// Upper bound, paired with Min; the class only stores it and compares nothing against it.
		/// Example: "337" has Min 4 and Max 8, while "I06" has Min and Max both 15, so its bounds
		/// admit one value only. In the entries with a range the upper figure is the larger one,
		/// for example 3 and 15 for "116". An int property defaults to 0, so a definition built
		/// with new and no initializer reports 0 here.
		/// </summary>
		public int Max { get; set; }

		/// <summary>
		/// Lower bound, paired with Max. It is declared after Max but ToString prints it before
		/// Max, so output order follows the format string, not source order. For single-width
		/// entries such as "1005" (4/4) or "I12" (9/9) it equals Max. Changing it on a returned
		/// instance affects every later lookup of that key, because lookups return the shared
		/// object.
		/// </summary>
		public int Min { get; set; }
		
		/// <summary>
		/// Human-readable label, taken as written in the table and printed last by ToString. It
		/// plays no part in lookup: GetDefinition matches only on the dictionary key, so an edited
		/// or repeated Name never changes which entry a key returns. Names can contain spaces,
		/// slashes and apostrophes, which ToString passes through unchanged.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Returns the definition stored under the given key, or null when no entry has that key.
		/// The argument is not guarded: Dictionary.ContainsKey throws ArgumentNullException for a
		/// null key, so callers must pass a non-null string. The result is the instance held in the
		/// table, not a copy, and every property has a public setter. A caller that assigns, say,
		/// Max on the result changes what all later calls for that key see. Example: "I09" gives
		/// DeType "TM", Min 4, Max 4; "I10" gives null because the table has no such key.
		/// </summary>
		public static EdiDataElementDefinition GetDefinition(string ID)
		{
			// Testing for the key first keeps an absent key away from the indexer, which would
			// throw KeyNotFoundException. Instead, the method falls through to the null return. A
			// found key costs two hash lookups, this test and the indexer read that follows.
			if (_Dictionary.ContainsKey(ID))
			{
				// Found: the indexer reads the same stored instance the check just confirmed, so
				// two calls with the same key return references to one object. Reference equality
				// between them holds, and a change made through either reference is visible
				// through the other.
				return _Dictionary[ID];
			}
			// Not found: null instead of an exception, so callers must test the result before
			// reading DeType, Min, Max or Name. Matching is exact, so surrounding whitespace, an
			// added leading zero or lowercase letters in a key such as "i12" all end here. The
			// same happens for any key the table never defined.
			return null;
		}

		/// <summary>
		/// Builds a one-line description from the five properties in a fixed order, ID, DeType,
		/// Min, Max, Name, comma-separated inside square brackets after a constant prefix. It reads
		/// the current property values at call time, so edits made through a shared instance show
		/// up in the text.
		/// </summary>
		public override string ToString()
		{
			// For "373" this yields "Data Element [373,DT,8,8,Date]". string.Format renders a null
			// argument as empty text, so a bare new instance prints "Data Element [,,0,0,]" rather
			// than throwing. Values are not quoted or escaped, so a Name containing a comma would
			// make the output impossible to split back into its five parts by commas.
			return string.Format("Data Element [{0},{1},{2},{3},{4}]", ID, DeType, Min, Max, Name);
		}
	}
}
