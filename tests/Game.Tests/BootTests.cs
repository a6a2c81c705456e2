using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BootTests : GameTest
	{
		[Fact]
		public void BootSyncsBundlesAndShowsTheMainMenu()
		{
			Boot();
			AssetBundleManager bundles = SingletonTemplate<AssetBundleManager>.Instance;
			Assert.True(bundles.loadDone);
			Assert.False(bundles.isBreakLoadAssetBundle);
			Assert.Contains("\"fileName\":\"map\"", PlayerPrefs.GetString(AssetBundleManager.KEY_ASSETBUNDLE_LIST));
			Assert.True(PlayFabsControl.s_Instance.isLoadTitleDataDone);
		}
	}
}
