/*
 * Checks the game's outward links and notifications. Menu buttons open the store, rate and fan
 * pages, shares go to Facebook and to a Twitter URL, cross-promotion shows on every tenth call,
 * and a promotion image missed at one start is fetched at the next. Local notifications are
 * scheduled at launch and at quit, and a cheat report quits the game. Results are read back from
 * Engine.OpenedUrls, FB.SharedLinks, FB.Posts and LocalNotificationPlugin's lists.
 */
using System.IO;
using System.Linq;
using com.localnotification;
using Facebook.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LinksTests : GameTest
	{
		[Fact]
		public void LinksOpenTheirPagesAndSharesReachFacebookAndTwitter()
		{
			Boot();
			Type("About.ButtonMoreGame");
			Type("MainMenu.BtnShowRate");
			Type("MainMenu.OpenFanPage");
			Assert.Equal(new[] { "https://play.google.com/store/apps/dev?id=0000000000000000000", "market://details?id=" + Application.identifier, "https://fanpage.example/" }, Engine.OpenedUrls);
			Type("MainMenu.ShareFB");
			Assert.Equal("https://developers.facebook.com/", FB.SharedLinks.Single().ContentUrl.ToString());
			Type("PanelCard.Show");
			Type("PanelCard.CaptureScreen");
			// The screenshot goes under the persistent data path, in a folder named after the
			// product.
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, Application.productName, "MyScreenShot.png")));

			// The share panel is in the InGame scene, so the test plays and ends the car show
			// first.
			Type("MainMenu.ButtonPlay");
			Type("CarShowMainMenu.EventEndHideCar");
			Type("PanelShareThisGame.ButtonShareTwitter");
			Assert.StartsWith("http://twitter.com/home?status=", Engine.OpenedUrls.Last());
			Assert.EndsWith("https://play.google.com/store/apps/details?id=" + Application.identifier, Engine.OpenedUrls.Last());
			Type("PanelShareThisGame.ButtonShareFB");
			Assert.Equal("me/photos", FB.Posts.Single().Query);
		}

		[Fact]
		public void CrossPromotionShowsOnEveryTenthCallAndItsButtonOpensTheGamesPage()
		{
			Boot();
			GameObject panel = NotifyInfo.Instance.panelCrossPromotion;
			// Nine calls leave the panel hidden and the tenth shows it, counting from a fresh
			// start.
			for (int i = 0; i < 9; i++)
				Type("CrossPromotionController.ShowCrossPromotion");
			Assert.False(panel.activeSelf);
			Type("CrossPromotionController.ShowCrossPromotion");
			Assert.True(panel.activeSelf);
			CrossPromotionItem[] items = panel.GetComponentsInChildren<CrossPromotionItem>();
			Assert.Equal(new[] { "Sky Raiders", "Tank Rush" }, items.Select(i => i.txtTitleGame.text));
			Assert.All(items, i => Assert.NotNull(i.image.texture));

			// The first item's button opens the Sky Raiders store page.
			Type("CrossPromotionItem.ButtonDownload");
			Assert.Equal("https://play.google.com/store/apps/details?id=com.example.skyraiders", Engine.OpenedUrls.Last());
		}

		[Fact]
		public void APromotionImageThatFailedToDownloadIsFetchedAtTheNextStart()
		{
			// The server content is copied beside the persistent data folder so one image can be
			// removed without touching the shared content.
			string content = Engine.ServerContentPath, copy = Path.Combine(Application.persistentDataPath, "..", "content");
			foreach (string f in Directory.GetFiles(content, "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(copy, Path.GetRelativePath(content, f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(f, to);
			}
			string image = Path.Combine(copy, "web", "promotion.example", "images", "tankrush.png");
			// With the Tank Rush image hidden the first boot's download fails; putting it back
			// before Restart lets the next start fetch it and save it under the game's title.
			File.Move(image, image + ".gone");
			Engine.ServerContentPath = copy;
			try
			{
				Boot();
				File.Move(image + ".gone", image);
				Restart();
				Assert.Equal(File.ReadAllBytes(image), File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "Tank Rush")));
			}
			finally { Engine.ServerContentPath = content; }
		}

		[Fact]
		public void FirstLaunchSchedulesTheDailyNotificationAndQuittingWithGasMissingTheGasPush()
		{
			Boot();
			PendingNotification daily = LocalNotificationPlugin.Scheduled.Single();
			// 86400 seconds makes the daily notification repeat once a day.
			Assert.Equal(86400, daily.repeatSeconds);
			Assert.Equal(LocalNotificationController.s_Instance.listNotifyText, daily.contents);

			// One play leaves gas below full, so quitting schedules a gas push with a 600-second
			// delay and a gasoline text; the next start cancels it and only the daily notification
			// stays scheduled.
			Type("MainMenu.ButtonPlay");
			Restart();
			PendingNotification push = LocalNotificationPlugin.Cancelled.Single();
			Assert.Equal(PendingNotification.OnePush, push.id);
			Assert.Equal(600, push.delaySeconds);
			Assert.Contains(push.contents[0], KeyLifeRuntime.instance.lstTextNotificationGasoline);
			Assert.Equal(PendingNotification.Daily, LocalNotificationPlugin.Scheduled.Single().id);
		}

		[Fact]
		public void QuittingWithAFullTankSchedulesNoGasPush()
		{
			Boot();
			// With a full tank, quitting leaves only the daily notification.
			Engine.Run(Application.Quit);
			Assert.Equal(PendingNotification.Daily, LocalNotificationPlugin.Scheduled.Single().id);
		}

		[Fact]
		public void CheatDetectionEndsTheGameThreeSecondsLater()
		{
			Boot();
			// The quit is not immediate; it is requested only after 90 more frames.
			Type("SpeedHackDetector.ReportCheat");
			Assert.False(Engine.QuitRequested);
			Type("frames 90");
			Assert.True(Engine.QuitRequested);
		}
	}
}
