/*
 * Boots the game through the shared base class and checks start-up state: asset bundles sync and
 * their list is saved to PlayerPrefs, title data loads, and the update panel shows only when the
 * server's Android version is newer.
 */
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

		[Fact]
		public void TheUpdatePanelShowsOnlyWhenTheServersVersionIsNewer()
		{
			System.Action server = () => PlayFab.PlayFabServerStandIn.SetTitleData("Android", "1.2.10");
			string installed = Application.version;
			server();
			// Re-applying the title data on each reset keeps the server's version at 1.2.10 for
			// the Restart as well.
			Engine.Resetting += server;
			try
			{
				Application.version = "1.3.0";
				Boot();
				Assert.False(NotifyInfo.Instance.panelUpdate.activeSelf);
				Application.version = "1.2.9";
				Restart();
				Assert.True(NotifyInfo.Instance.panelUpdate.activeSelf);
			}
			finally { Engine.Resetting -= server; Application.version = installed; }
		}
	}
}
