using System;
using UnityEngine;
using System.Text.RegularExpressions;

namespace AndroidDeviceDetection
{
    public class AndroidDeviceDetector : MonoBehaviour
    {
		// Text asset containing the list of devices of known performance
		// The text asset should contain one device per line. The format for each row is:
		// <device model identifier>,<rating>
		// The rating can be any number. All the ratings added together determine how the
		// device will be rated.
		// Example:
		// Samsung Galaxy S4 (GT-I9500),600
		public TextAsset DeviceList;
		
		// Text asset containing the list of GPU of known performance
		// The text asset should contain one GPU per line. The format for each row is:
		// <gpu identifier>,<rating>
		// The rating can be any number. All the ratings added together determine how the
		// device will be rated.
		// Example:
		// Adreno (TM) 420,128
		public TextAsset GPUList;

		public int FastThreshold;
		
		public int SimpleThreshold;
		
		public int GoodThreshold;

		public int BeautifulThreshold;
		
		public int FantasticThreshold;

		// How close the names in the list need to be for us to select a given device
		public int MatchThreshold = 25;

		// Regex pattern to find matches for the model
		private Regex ModelPattern = new Regex(@"([A-Za-z0-9-_.]*[0-9]+[A-Za-z0-9-_.]*)");
		
		// Regex pattern to find matches for the expanded model
		private Regex ModelExpandedPattern = new Regex(@"([A-Za-z0-9-_.]+[ ]+[A-Za-z0-9-_.]*[0-9]+[A-Za-z0-9-_.]*)");
		
		// Regex pattern to find matches for the vendor
		private Regex VendorPattern = new Regex(@"^([A-za-z]+)");
	
		/// <summary>
		/// Detects the Android device this game is running on
		/// </summary>
		/// <returns>An AndroidDevice containing basic information about the device this game is running on</returns>
		public AndroidDevice Detect()
		{
			// The model list is tried first; the GPU list is only consulted when no device row is
			// close enough, so a model match always wins over a GPU match.
			AndroidDevice device = DetectByModel();
			if (device == null) 
			{
				device = DetectByGPU();
			}
			return device;
		}
		
		private AndroidDevice DetectByModel()
		{
            // Load up all known devices
			char[] separators = {'\r', '\n'};
            String[] devices = DeviceList.text.Split(separators, StringSplitOptions.RemoveEmptyEntries);

            // Get the name of this device
            String model = SystemInfo.deviceModel;
            String originalModel = model.ToLower();
            // The model id and vendor are guessed from the original casing, but both come back
            // lower-cased to compare against lower-cased list entries.
            String modelId = GuessModelId(model);
            bool haveModelId = (modelId != String.Empty);
            String vendor = GuessVendor(model);
            bool haveVendor = (vendor != String.Empty);

            // If we have a vendor, we need to remove extraneous occurrences of
            // the vendor name, as some devices have the format "vendor vendor model"
            // which would explode the Levenshtein distance
            if (haveVendor)
            {
                // Example: "samsung samsung gt-i9500" becomes "samsung gt-i9500"; only exactly two
                // occurrences are collapsed.
                originalModel = RemoveDuplicateVendors(originalModel, vendor); 
            }
            
			// Compare against each
            int best = int.MaxValue;
            String selection = String.Empty;
            foreach (String entry in devices)
            {
                // Every row must contain a comma; a row without one makes IndexOf return -1 and
                // Substring throw.
                String deviceModel = entry.Substring(0, entry.IndexOf(','));
                String deviceModelLower = deviceModel.ToLower();
                
				// If we have a known vendor, skip devices from other vendors
				if ((haveVendor) && (deviceModelLower.IndexOf(vendor) < 0)) {
					continue;
				}
				
				// Compare distance to provided model name
				int similarity = Levenshtein.Distance(originalModel, deviceModelLower);
				
				// Compare distance to model identifier, if it exists
				if (haveModelId)
				{
					String deviceModelId = GuessModelId(deviceModel);
					if (deviceModelId != String.Empty)
					{
						int modelIdSimilarity = Levenshtein.Distance(modelId, deviceModelId);
						// The lower of the full-name and model-id scores is kept, so a matching
						// model id can rescue a row whose full name differs a lot.
						similarity = (modelIdSimilarity < similarity) ? modelIdSimilarity : similarity;
					}
				}
                
                // Strict comparison means the first row in the file wins ties.
                if (similarity < best)
                {
                    selection = entry;
                    best = similarity;
                }
            }
            
            // We need the selection to be within a certain distance to consider
            // it a match
            if (best > MatchThreshold || selection.Length == 0)
            {
                Debug.Log("DetectByModel(): Couldn't find a matching device in list. (closest = " + selection + ", similarity: " + best + ")");
                return null;
            }
            
            // We have a valid row from the file, parse it
            char[] columnSeparator = {','};
            String[] components = selection.Split(columnSeparator);
            AndroidDevice detectedDevice = new AndroidDevice();
            detectedDevice.Name = components[0];
            // A non-numeric rating throws here; the caller catches it and falls back to a default
            // level.
            detectedDevice.Rating = Int32.Parse(components[1]);
            detectedDevice.Level = LevelForRating(detectedDevice.Rating);
            
            Debug.Log("DetectByModel(): detected device: " + detectedDevice);
            return detectedDevice;
		}

		/// <summary>
		/// Searches the given model name for a likely identifier
		/// </summary>
		/// <returns>The identifier if we found one. An empty string if we didn't.</returns>
		/// <param name="model">The model name</param>
		private String GuessModelId(String model)
		{
			String id = LongestMatch(model, ModelPattern);
			// Matches of two characters or fewer are ignored as too short to identify a model.
			if (id.Length > 2)
			{
				return id.ToLower();
			}
			
			id = LongestMatch(model, ModelExpandedPattern);
			if (id.Length > 2)
			{
				return id.ToLower();
			}
			return (String.Empty);
		}

		/// <summary>
		/// Searches the given model name for a likely vendor
		/// </summary>
		/// <returns>The vendor if we found one. An empty string if we didn't.</returns>
		/// <param name="model">The model name</param>
		private String GuessVendor(String model)
		{
			String sub = LongestMatch(model, VendorPattern);
			// A single leading letter is not treated as a vendor.
			if (sub.Length > 1)
			{
				return sub.ToLower();
			}
			return (String.Empty);
		}

		/// <summary>
		/// Finds the longest matching portion of a string that matches the provided expression
		/// </summary>
		/// <returns>The match</returns>
		/// <param name="text">The text to search</param>
		/// <param name="pattern">The regular expression</param>
		private String LongestMatch(String text, Regex pattern)
		{
			MatchCollection matches = pattern.Matches(text);
			if (matches.Count == 0)
			{
				return String.Empty;
			}

			String longest = String.Empty;
			foreach (Match match in matches) {
				int count = match.Groups.Count;
				// The last group is used, which for these single-group patterns is the captured
				// text.
				String value = match.Groups[count-1].Value.Trim();
				if (value.Length > longest.Length)
				{
					longest = value;
				}
			}
			return longest;
		}

		/// <summary>
		/// Removes extraneous occurrences of a vendor name from a given model name
		/// </summary>
		/// <returns>The updated model</returns>
		/// <param name="model">Model name</param>
		/// <param name="vendor">Vendor name</param>
		private String RemoveDuplicateVendors(String model, String vendor)
		{
			try
			{
				// The vendor text is used as a regex pattern; any pattern error falls through to
				// returning the model unchanged.
				Regex vendorPattern = new Regex(vendor);
				MatchCollection matches = vendorPattern.Matches(model);
				if (matches.Count == 2) {
					Match match = matches[0];
					model = model.Substring(match.Index + match.Length).Trim();
				}
				return model;
			}
			catch(Exception)
			{
				return model;
			}
		}
		
		private AndroidDevice DetectByGPU()
		{
            // Load up all known devices
			char[] separators = {'\r', '\n'};
            String[] devices = GPUList.text.Split(separators, StringSplitOptions.RemoveEmptyEntries);

            // Get the name of this device
            String graphicsDevice = SystemInfo.graphicsDeviceName.ToLower();
			// Without a graphics device name there is nothing to compare, so detection gives up
			// rather than matching the shortest list entry.
			if (graphicsDevice == String.Empty) {
				return null;
			}
			
            // Compare against each
            int best = int.MaxValue;
            String selection = String.Empty;
            foreach (String entry in devices)
            {
                String deviceModel = entry.Substring(0, entry.IndexOf(',')).ToLower();

                // Get the similarity between the device model names
                int similarity = Levenshtein.Distance(graphicsDevice, deviceModel);
                if (similarity < best)
                {
                    selection = entry;
                    best = similarity;
                }
            }
            
            // We need the selection to be within a certain distance to consider
            // it a match
            if (best > MatchThreshold || selection.Length == 0)
            {
                Debug.Log("DetectByGPU(): Couldn't find a matching device in list. (closest = " + selection + ", similarity: " + best + ")");
                return null;
            }
            
            // We have a valid row from the file, parse it
            char[] columnSeparator = {','};
            String[] components = selection.Split(columnSeparator);
            AndroidDevice detectedDevice = new AndroidDevice();
            // The GPU row only supplies the rating; the name reported is the device model.
            detectedDevice.Name = SystemInfo.deviceModel;
            detectedDevice.Rating = Int32.Parse(components[1]);
            detectedDevice.Level = LevelForRating(detectedDevice.Rating);

            Debug.Log("DetectByGPU(): detected device: " + detectedDevice);
            return detectedDevice;
		}
		
		/// <summary>
		/// Thresholds are checked from highest to lowest, so they should ascend from Fast to
		/// Fantastic. Example: with Good=300 and Beautiful=500, a rating of 450 gives Good.
		/// </summary>
		private Quality.Level LevelForRating (int rating) {
			if (rating >= FantasticThreshold) {
				return Quality.Level.Fantastic;
			} else if (rating >= BeautifulThreshold) {
				return Quality.Level.Beautiful;
			} else if (rating >= GoodThreshold) {
				return Quality.Level.Good;
			} else if (rating >= SimpleThreshold) {
				return Quality.Level.Simple;
			} else if (rating >= FastThreshold) {
				return Quality.Level.Fast;
			} 
			return Quality.Level.Fastest;
		}

	}
}
