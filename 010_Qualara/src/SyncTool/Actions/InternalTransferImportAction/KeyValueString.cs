using System;
using System.Collections.Generic;

namespace Qualara.SyncTool.Actions.InternalTransferImportAction
{
	/// <summary>
	/// Holds a compound string of the form key1=value1;key2=value2 and converts it to and from a
	/// dictionary.
	/// </summary>
	public class KeyValueString
	{
		string entryPointsCompound_ = "";

		public KeyValueString(string initialString = "")
		{
			entryPointsCompound_ = initialString;
		}
		public Dictionary<string, string> ParseKeyValueString()
		{
						// Initialize an empty dictionary
						Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();

			// Check if the input string is not null or empty
			if (string.IsNullOrWhiteSpace(entryPointsCompound_))
			{
				// A null, empty or whitespace-only string yields an empty dictionary, never null.
				return keyValuePairs;
			}

			// Split the string by the ';' delimiter
			string[] pairs = entryPointsCompound_.Split(';');

			// Iterate through each pair
			foreach (string pair in pairs)
			{
				// Split each pair by the '=' delimiter
				string[] keyValue = pair.Split('=');

				// Ensure that there are exactly two parts: key and value
				if (keyValue.Length == 2)
				{
					// A pair with no '=' or with more than one '=' (for example "a=b=c") is
					// silently dropped, so values cannot contain '='.
					string key = keyValue[0].Trim(); // Trim to remove any leading or trailing whitespace
					string value = keyValue[1].Trim(); // Trim to remove any leading or trailing whitespace
																						 // Add the key-value pair to the dictionary
					keyValuePairs[key] = value;
				}
			}

			// Return the populated dictionary
			return keyValuePairs;
		}

		/// <summary>
		/// Replaces the stored string wholesale; keys or values containing ';' or '=' are written
		/// as-is and will not parse back the same way.
		/// </summary>
		public void UpdateKeyValueString(Dictionary<string, string> keyValuePairs)
		{
			// Build the updated key-value string in the format key1=value1;key2=value2;....
			List<string> keyValueList = new List<string>();

			// Iterate through the dictionary and add key-value pairs to the list
			foreach (var kvp in keyValuePairs)
			{
				keyValueList.Add($"{kvp.Key}={kvp.Value}");
			}

			// Join the key-value pairs with a ';' delimiter
			string updatedKeyValueString = string.Join(";", keyValueList);
			entryPointsCompound_ = updatedKeyValueString;
		}

		public string GetKeyValueString()
		{
			return entryPointsCompound_;
		}
  }
}
