/*
 * Declares an internal contract for loading a Unity asset by key and language code.
 */
using UnityEngine;
using System;

namespace SmartLocalization
{
	internal interface ILocalizedAssetLoader
	{
		T LoadAsset<T>(string assetKey, string languageCode) where T : UnityEngine.Object;
	}
}
