/*
 * Tests of pack downloads and the on-sale list. The pack server is either a Server folder under
 * the persistent data path, whose files the tests write, or a one-shot loopback TCP server that
 * holds its reply until a test releases it. Download results are checked through the events
 * collected in m_Heard, the loading bar's text and the files the store reports. Reconnect toggles
 * reachability, and the failed-download and on-sale tests expect the store to fetch again when it
 * does.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class DownloadTest : StoreGameTest
{
	/// <summary>
	/// GameTest deletes and recreates the persistent data folder for each test, so anything written
	/// here lasts only for one test.
	/// </summary>
	static string Server(string file) => Path.Combine(Application.persistentDataPath, "Server", file);

	/// <summary>The connection drops for a frame and comes back.</summary>
	static void Reconnect()
	{
		// Two frames in each state give the game frames in which to see both the loss and the
		// return of the connection.
		Host.SetInternetReachability(NetworkReachability.NotReachable);
		Host.RunFrames(2);
		Host.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		Host.RunFrames(2);
	}

	/// <summary>The kitchen bought from a pack server on this machine that answers once released, then back in the house.</summary>
	TcpListener BuyTheKitchenFromAWaitingServer(ManualResetEventSlim release)
	{
		// Port 0 lets the system pick a free port, which is read back from LocalEndpoint to build
		// the product address.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		// Serves exactly one connection: it reads the request with a single read of up to 4096
		// bytes, waits for the release, and then answers 200 with a one-byte body. Disposing the
		// client closes the connection.
		Task.Run(() =>
		{
			using TcpClient client = listener.AcceptTcpClient();
			client.GetStream().Read(new byte[4096]);
			release.Wait();
			client.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 1\r\nConnection: close\r\n\r\nx"));
		});
		StartToHouse();
		// The free pack must already be on disk before the product address is moved to the
		// listener.
		Assert.True(File.Exists(DownloadableStore.Instance.GetProduct(Scenes.FreePack).LocalDownloadPath));
		DownloadableStore.Instance.ProductAddress = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/Products.xml";
		InAppStore_Android.MarkPaid(KITCHEN_ID);
		Buy("KitchenPack");
		TapTo("BackButton", "HouseMenu");
		return listener;
	}

	[Fact]
	public void ABoughtPackDownloadsUnderItsHouseLoadingBar()
	{
		var release = new ManualResetEventSlim();
		TcpListener listener = BuyTheKitchenFromAWaitingServer(release);
		// While the server holds its reply, the kitchen's bar must read 0%, the pack must not
		// count as downloaded, and tapping the button must stay on the house.
		Host.RunFrames(2);

		Assert.Equal("0%", Scenes.Find("KitchenButton/LoadingBar/Percentage").GetComponent<TextMesh>().text);
		Assert.False(DownloadableStore.Instance.IsProductDownloaded("KitchenPack"));
		Tap("KitchenButton");
		Host.RunSeconds(1);
		Assert.Equal("HouseMenu", ViewName);
		release.Set();
		// RunUntil counts game time in frame steps, not real time. The 10 ms sleep per frame gives
		// the server task and the HTTP request wall-clock time to finish.
		RunUntil(() => { Thread.Sleep(10); return m_Heard.Contains("KitchenPack Download_Completed"); }, 10);
		listener.Stop();

		Assert.True(File.Exists(DownloadableStore.Instance.GetProduct("KitchenPack").LocalDownloadPath));
		Host.RunFrames(2);
		// Once the download completes, the house removes the kitchen's loading bar.
		Assert.Null(Scenes.Find("KitchenButton/LoadingBar"));
		TapTo("KitchenButton", "KitchenRoom");
	}

	[Fact]
	public void APackAlsoDownloadsUnderAHouseButtonWithNoLoadingBar()
	{
		var release = new ManualResetEventSlim();
		TcpListener listener = BuyTheKitchenFromAWaitingServer(release);
		// The kitchen's button as a house button built with no loading bar.
		HouseButton kitchen = Scenes.Find("KitchenButton").GetComponent<HouseButton>();
		// Clearing both references makes the download run against a button with no bar. The check
		// that follows is that no exception was logged.
		kitchen.LoadingBar = null;
		kitchen._Bar = null;
		Host.RunFrames(2);
		release.Set();
		RunUntil(() => { Thread.Sleep(10); return m_Heard.Contains("KitchenPack Download_Completed"); }, 10);
		listener.Stop();

		Assert.DoesNotContain(Host.LogLines, l => l.StartsWith("Exception"));
		TapTo("KitchenButton", "KitchenRoom");
	}

	[Fact]
	public void AFailedDownloadIsReportedAndFetchedAgainLater()
	{
		StartToHouse();
		InAppStore_Android.MarkPaid(KITCHEN_ID);
		Buy("KitchenPack");
		// The first attempt, made right at the purchase, has already been heard as failed.
		Assert.Contains("KitchenPack Download_Failed", m_Heard);

		// The first reconnect retries and fails again. After the pack file is written, the second
		// succeeds, giving Failed, Failed, Completed in that order.
		Reconnect();
		Assert.False(DownloadableStore.Instance.IsProductDownloaded("KitchenPack"));
		File.WriteAllBytes(Server("KitchenPack.unity3d"), new byte[] { 1 });
		Reconnect();

		Assert.Equal(new[] { "KitchenPack Download_Failed", "KitchenPack Download_Failed", "KitchenPack Download_Completed" },
			m_Heard.FindAll(h => h.StartsWith("KitchenPack Download")));
		Assert.True(File.Exists(DownloadableStore.Instance.GetProduct("KitchenPack").LocalDownloadPath));
	}

	[Fact]
	public void TheOnSaleListMarksProductsInTheirTimeWindow()
	{
		// Times are in Unix seconds. Kitchen started a minute ago and ends in an hour, so it is on
		// sale. Bathroom starts in an hour and Rosie ended an hour ago, so neither is. AllPacks
		// has no bounds and is on sale, while LivingRoomPack is not listed and is not.
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		File.WriteAllText(Server("Products.xml"), $@"<Products>
			<Product name=""KitchenPack"" start=""{now - 60}"" end=""{now + 3600}""/>
			<Product name=""BathroomPack"" start=""{now + 3600}""/>
			<Product name=""RosiePack"" start=""{now - 7200}"" end=""{now - 3600}""/>
			<Product name=""AllPacks""/>
		</Products>");
		StartToHouse();
		// The checks below expect the written list to be in force after this reconnect.
		Reconnect();

		Assert.True(DownloadableStore.Instance.IsOnSale("KitchenPack"));
		Assert.True(DownloadableStore.Instance.IsOnSale("AllPacks"));
		Assert.False(DownloadableStore.Instance.IsOnSale("BathroomPack"));
		Assert.False(DownloadableStore.Instance.IsOnSale("RosiePack"));
		Assert.False(DownloadableStore.Instance.IsOnSale("LivingRoomPack"));
	}
}
