/*
 * Holds the identifier list together with its schema and data versions, and gives it fixed local
 * and remote locations. assetName is the lowercased type name plus formatVersion,
 * "appsidstate-v1", so the local file is persistentDataPath/dynamiclinks/appsidstate-v1.json.
 * Loading tries the saved file first, then the bundled resource, then an empty instance, so a
 * result is always returned.
 */
using UnityEngine;

using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace ZalteRex.Services.DynamicLinks
{
	public class AppsIdState : MgBaseJSONData<AppsIdState>
	{
		static	string	_assetName = null;
		public	static	string assetName
		{
			get {
				if(_assetName == null)
				{
					_assetName = typeof(AppsIdState).Name.ToLower() + formatVersion;
				}
				return _assetName;
			}
		}
		public	const	string	formatVersion = "-v1";
		public	const	string nestedFolder = "dynamiclinks";

		static	string	_defaultLocalUri;
		static	string	_defaultRemoteUri;
		public	static	string	defaultLocalUri
		{
			get {
				if(_defaultLocalUri == null)
				{
					_defaultLocalUri = Application.persistentDataPath + "/" + nestedFolder + "/" + assetName + ".json";
				}
				return _defaultLocalUri;
			}
		}
		public	static	string	defaultRemoteUri
		{
			get {
				if(_defaultRemoteUri == null)
				{
					_defaultRemoteUri = AppConfig.dlcPrefixServiceUri + "/" + nestedFolder + "/" + assetName + ".json";
				}
				return _defaultRemoteUri;
			}
		}

		public string	schemaVersion = "20170128";
		/// <summary>
		/// "-1" is the version of an empty instance, so any remote state with a different version
		/// replaces it.
		/// </summary>
		public string	dataVersion = "-1";
		public	List<AppIdentifierInfo> identifiers = new List<AppIdentifierInfo>();

		public	static	AppsIdState CreateDefaultInstance()
		{
			return CreateInstance(defaultLocalUri);
		}

		/// <summary>
		/// A file that exists but yields null on reading falls through to the bundled resource.
		/// </summary>
		public	static	AppsIdState CreateInstance(string uri)
		{
			AppsIdState instance = null;
			if(!string.IsNullOrEmpty(uri) && File.Exists(uri))
			{
				instance = CreateFromFile(uri);
			}
			if(instance == null)
			{
				TextAsset res = Resources.Load<TextAsset>(nestedFolder + "/" + assetName);
				if(res != null)
				{
					instance = CreateFromString(Encoding.UTF8.GetString(res.bytes));
				}
			}
			if(instance == null)
			{
				instance = new AppsIdState();
			}
			return instance;
		}

		/// <summary>
		/// Exact string equality only; the versions are not ordered.
		/// </summary>
		public	bool isEqualVersion(AppsIdState otherState)
		{
			return dataVersion == otherState.dataVersion;
		}

		/// <summary>
		/// Creates the dynamiclinks folder first so that writing to the file path has a directory
		/// to go into.
		/// </summary>
		public	bool SaveToFile()
		{
			string folder = Application.persistentDataPath + "/" + AppsIdState.nestedFolder;
			if(!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			return SaveToFile(defaultLocalUri, true);
		}
	}
}
