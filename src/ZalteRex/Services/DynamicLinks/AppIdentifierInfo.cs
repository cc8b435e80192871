/*
 * A JSON-serializable record of one app's identifiers. shortBundleId and bundleId return the
 * Android-specific field when it is non-empty and the generic field otherwise. For example, an
 * empty _androidPackageName makes bundleId return _bundleId. appId returns the same value as
 * bundleId.
 */
using System;
using UnityEngine;

namespace ZalteRex.Services.DynamicLinks
{
	[Serializable]
	public class AppIdentifierInfo : MgBaseJSONData<AppIdentifierInfo>
	{
		[SerializeField] private string		_tagName;
		[SerializeField] private string		_shortBundleId;
		[SerializeField] private string		_androidShortBundleId;
		[SerializeField] private string		_iosShortBundleId;
		public string shortBundleId
		{
			get { return string.IsNullOrEmpty(_androidShortBundleId) ? _shortBundleId : _androidShortBundleId; }
		}

		[SerializeField] private string		_bundleId;
		[SerializeField] private string		_androidPackageName;
		[SerializeField] private string		_iosBundleId;
		public string bundleId
		{
			get { return string.IsNullOrEmpty(_androidPackageName) ? _bundleId : _androidPackageName; }
		}

		[SerializeField] private string		_appleId;
		public string appleId
		{
			get { return _appleId; }
		}

		public string appId
		{
			get { return bundleId; }
		}
		public string tagName
		{
			get { return _tagName; }
		}


		public AppIdentifierInfo()
		{
		}
   	}
}
