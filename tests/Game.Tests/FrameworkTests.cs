// The MC framework's rules that the game rests on: the screen change order (through the program), the LRU cache's eviction,
// the counting lock and the encrypted files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using MeldavelMC.Unity;
using MeldavelMC.Unity.IO;
using PELDETRO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each fact drives a framework type directly, except the first, which boots a whole game
	/// through GameHost and changes screens as the program does.
	/// </summary>
	public class FrameworkTests
	{
		[Fact]
		public void AScreenChangeDisposesTheOldScreenAndAFailedOnInitKeepsIt()
		{
			using (var game = new GameHost())
			{
				// LoginToMyPage returns with my page's notices answered, so the screen change
				// below starts from the Mypage scene.
				game.LoginToMyPage();
				var myPage = GameObject.Find("MypageSController");
				Assert.NotNull(myPage);
				YTSScreenNavigator.SharedInstance.GoToSceneConfig();
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Config && GameObject.Find("ConfigSController") != null));
				// myPage is a UnityEngine.Object, whose overloaded == reports a destroyed object
				// as null, so this waits for the old screen's destruction and not for a cleared
				// variable.
				Assert.True(game.RunUntil(() => myPage == null), "my page disposed");

				// the present box's OnInit fails (its request is refused): the config screen stays
				game.Server.Stop();
				var config = GameObject.Find("ConfigSController");
				bool? loaded = null;
				YTSScreenNavigator.SharedInstance.GoToScenePresentBox(ok => loaded = ok);
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_SystemError(Clone)") != null), "the connection error");
				// Up to ten error dialogs are answered, each waited for at most 60 frames; the
				// loop ends as soon as none comes within that time, so dialogs raised by retries
				// are answered too.
				for (int i = 0; i < 10 && game.RunUntil(() => GameObject.Find("Dialog_SystemError(Clone)") != null, 60); i++)
				{
					GameObject.Find("Dialog_SystemError(Clone)").SendMessage("DidTap");
				}
				// loaded is a nullable bool so that a callback not yet called (null) is told apart
				// from one that reported false.
				Assert.True(game.RunUntil(() => loaded != null));
				Assert.False(loaded.Value);
				// Sixty more frames let any late screen change happen before the scene is checked.
				game.RunUntil(() => false, 60);
				Assert.Equal(YTSScene.Config, YTSScreenNavigator.SharedInstance.NowScene);
				// The same destroyed-object check: a config screen still alive shows that the
				// failed change did not dispose it.
				Assert.True(config != null, "the config screen kept");
				Assert.Null(GameObject.Find("PresentBoxSController"));
				// The input lock taken for the change is released even though the change failed.
				Assert.False(MCUIManager.SharedInstance.LockInput);
			}
		}

		/// <summary>
		/// Records whether the cache called Dispose on it when evicting it.
		/// </summary>
		sealed class Item : IDisposable
		{
			public bool Disposed;
			public void Dispose() => Disposed = true;
		}

		[Fact]
		public void TheLRUCacheEvictsTheLeastRecentlyUsedAndDisposesIt()
		{
			// Capacity 2, so the third Add below has to evict one entry.
			var cache = new MCLRUCache<string, Item>(2);
			Item a = new Item(), b = new Item(), c = new Item();
			cache.Add("a", a);
			cache.Add("b", b);
			Assert.Same(a, cache["a"]);	// a is used after b
			// Reading a through the indexer made it the most recently used, so b is the one
			// evicted here.
			cache.Add("c", c);
			Assert.False(cache.Exist("b"));
			Assert.True(b.Disposed);
			Assert.True(cache.Exist("a") && cache.Exist("c"));
			Assert.False(a.Disposed || c.Disposed);
			// For a missing key Get returns null, while the indexer throws KeyNotFoundException.
			Assert.Null(cache.Get("b"));
			Assert.Throws<KeyNotFoundException>(() => cache["b"]);
		}

		[Fact]
		public void TheCountingLockHoldsUntilTheLastReleaseAndTellsOnlyTheChanges()
		{
			var changes = new List<bool>();
			// The callback is given the lock's state only when that state changes.
			var lk = new MCCountingLock(changes.Add);
			lk.IsLock = true;
			lk.IsLock = true;
			lk.IsLock = false;
			Assert.True(lk.IsLock);
			lk.IsLock = false;
			lk.IsLock = false;	// one release too many does not count below zero
			Assert.False(lk.IsLock);
			lk.IsLock = true;
			Assert.True(lk.IsLock);
			// The two locks report one true, the matching releases one false, and the lock after
			// the extra release another true; the repeated calls add nothing.
			Assert.Equal(new[] { true, false, true }, changes);
		}

		[Fact]
		public void AnEncryptedFileReadsBackWithItsKeyAndNotWithAnother()
		{
			// A fresh GUID-named folder for each run; the test does not create it, so it relies on
			// WriteToFile creating the folder for the file.
			string path = Path.Combine(Path.GetTempPath(), "peldetro-enc-" + Guid.NewGuid().ToString("N"), "x.dat");
			byte[] data = System.Text.Encoding.UTF8.GetBytes("セーブデータ 0123456789");
			MCEncryptHelper.WriteToFile(data, "KEY_A", path);
			try
			{
				// The bytes on disk differ from the plain text, so the data is not written as it
				// is.
				Assert.NotEqual(data, File.ReadAllBytes(path));
				Assert.Equal(data, MCEncryptHelper.ReadFromFile("KEY_A", path));
				byte[] wrong = null;
				// A wrong key may throw CryptographicException or return other bytes; either
				// outcome counts as the file not reading back.
				try { wrong = MCEncryptHelper.ReadFromFile("KEY_B", path); }
				catch (CryptographicException) { }
				// The cast to ReadOnlySpan gives SequenceEqual, which compares the contents rather
				// than the array references.
				Assert.True(wrong == null || !((ReadOnlySpan<byte>)wrong).SequenceEqual(data));
			}
			finally { Directory.Delete(Path.GetDirectoryName(path), true); }
		}
	}
}
