/*
 * Loads remote images into UI Images and RawImages, caching each one as a PNG under the persistent
 * data path. Callers go through SetIcon or its wrappers. These hash the URL into a file name and
 * call DownLoad, which reads the file from disk if it exists and otherwise fetches it over HTTP.
 * Concurrent requests for the same URL share one fetch: their callbacks queue in m_DicNetCache
 * until the texture arrives, is saved and is handed to each of them.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
	public class CacheImageMgr : TSingleton<CacheImageMgr>
	{
		/// <summary>
		/// All cached image files live directly in this folder, named by fileNameFormat, so "123"
		/// becomes "123.png".
		/// </summary>
		string path = Application.persistentDataPath;
		string fileNameFormat = "{0}.png";

		public override void OnSingletonInit()
		{
			m_DicNetCache.Clear();
		}

		public void DownLoad(string url, string identifyId, System.Action<Texture2D> action = null)
		{
			LoadTexture(url, identifyId, action);
		}

		private void LoadTexture(string url, string identifyId, System.Action<Texture2D> action = null)
		{
			// A null or empty URL returns without calling the callback, even when a cached file
			// for identifyId exists.
			if (!string.IsNullOrEmpty(url))
			{
				// The existence check uses identifyId rather than the URL. Once "<id>.png" is
				// written, every later request with that id is served from disk.
				if (!IsExistTexture(string.Format(fileNameFormat,identifyId)))
				{
					LoadNetWorkTexture(url, identifyId, action);
				}
				else
				{
					LoadLocalTexture(url, identifyId, action);
				}
			}
		}

		private void LoadLocalTexture(string url, string identifyId, System.Action<Texture2D> action = null)
		{
			// The read is synchronous, so on the disk path the callback runs before DownLoad
			// returns.
			FileStream fs = new FileStream (Path.Combine(path, string.Format(fileNameFormat,identifyId)), FileMode.Open, FileAccess.Read);
			fs.Seek (0, SeekOrigin.Begin);
			var bytes = new byte[fs.Length];
			fs.Read (bytes, 0, (int)fs.Length);
			fs.Close ();
			fs.Dispose ();
			fs = null;
			// The 50x50 size is only a starting size, because LoadImage resizes the texture to the
			// decoded image's dimensions.
			Texture2D texture = new Texture2D (50, 50);
			texture.LoadImage (bytes);
			if(action != null)
				action (texture);
		}

		private void LoadNetWorkTexture(string url, string identifyId, System.Action<Texture2D> action = null)
		{
			// A fetch for this URL is already in flight, so the callback only joins its queue and
			// no second request is sent.
			if(m_DicNetCache.ContainsKey(url))
			{
				m_DicNetCache[url].Add(action);
				return ;
			}
			// The queue is created before the request starts, so any call that arrives before the
			// response is recognised as a duplicate.
			m_DicNetCache.Add(url,new List<System.Action<Texture2D>>());
			m_DicNetCache[url].Add(action);

			TSingleton<HttpWwwRequest>.S.GetTexture(
				new System.Uri(url).AbsoluteUri,
				(Texture2D tex) =>
				{
					// The file is written before the callbacks run, so any later request takes the
					// disk path.
					SaveTex2Local (string.Format(fileNameFormat, identifyId), tex);
					if(m_DicNetCache.ContainsKey(url))
					{
						for(int i =0;i<m_DicNetCache[url].Count;i++)
						{
							if(m_DicNetCache[url][i] != null)
								m_DicNetCache[url][i](tex);
						}
						// The entry is removed after the callbacks are dispatched, so the next
						// miss for this URL starts a new fetch.
						m_DicNetCache.Remove(url);
					}
					else
					{
						Log.e("error: url=" + url);
					}
				}
			);
		}

		public bool IsExistTexture(string name)
		{
			return File.Exists(GetPathByName(name));
		}

		public string GetPathByName(string name)
		{
			return Path.Combine(path, name);
		}

		public void SaveTex2Local(string name, Texture2D tex)
		{
			if(tex != null)
			{
				byte[] b = tex.EncodeToPNG();
				string pathname = GetPathByName(name);
				File.WriteAllBytes(pathname, b);
			}
		}
		/// <summary>
		/// Keyed by URL. Each list holds the callbacks waiting on that URL's single outstanding
		/// request, and null entries are skipped when dispatching.
		/// </summary>
		private Dictionary<string, List<System.Action<Texture2D>>> m_DicNetCache = new Dictionary<string, List<System.Action<Texture2D>>>();

		/// <summary>
		/// 头像控制
		/// </summary>

		public void SetGamelibsIcon(Image image, string userurl = null)
		{
            // The default icon is set first and stays visible while the remote image loads or if
            // no URL is given.
            image.sprite = TMonoSingleton<GameplayMgr>.S.ResLoader.FindSprite("TurnPacketSpritesData", "gamelibs_default_icon");

            SetIcon(image, userurl, false);
		}

		public void SetWechatHeadIcon(Image image,string userurl = null)
		{
			if (!string.IsNullOrEmpty(userurl)) {
				SetIcon(image, userurl, false);
			}
		}

		public void SetWechatHeadIcon(RawImage rawImage,string userurl = null)
		{
			if (!string.IsNullOrEmpty(userurl)) {
				SetIcon(rawImage, userurl);
			}
		}
		
		public void SetFBHeadIcon(Image image,string userid = null)
		{
			if (!string.IsNullOrEmpty(userid)) {
				// The public picture URL is built from the user id. Its hash names the cache file,
				// just as in SetIcon.
				string userurl = string.Format ("http://graph.facebook.com/{0}/picture?type=large", userid);
				var customname = userurl.GetHashCode ().ToString ();
				if(!IsExistTexture(string.Format(fileNameFormat,customname)))
				{
					// When no cached picture exists for this user yet, the stored login player
					// name preference is reset to empty.
					PlayerPrefs.SetString("fb_record_login_player_name", "");
				}
				SetIcon(image, userurl,false);
			}
		}

		public void SetIcon(Image image,string userurl = null,bool nativesize = false)
		{
			if (!string.IsNullOrEmpty(userurl)) 
			{
				System.Action<Texture2D> myaction = texture =>{
					if(texture != null)
					{
						// The sprite covers the whole texture with its pivot at the bottom-left
						// corner.
						Sprite gameButtonSprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height),Vector2.zero);
						image.sprite = gameButtonSprite;
						if(nativesize)
						{
							image.SetNativeSize();
						}
					}
				};
				// The URL's hash string becomes the file name, so the same URL maps to the same
				// "<hash>.png" on each lookup.
				string customname = userurl.GetHashCode().ToString();
				DownLoad(userurl, customname, myaction);
			}
		}

		public void SetIcon(RawImage rawImage,string userurl = null)
		{
			if (!string.IsNullOrEmpty(userurl)) 
			{
				System.Action<Texture2D> myaction = texture =>{
					if(texture != null)
					{
						rawImage.texture = texture;
					}
				};
				string customname = userurl.GetHashCode().ToString();
				DownLoad(userurl, customname, myaction);
			}
		}

		public void SetCDNIcon(Image image, string url,  bool nativesize = true)
		{
			// The given name is appended to a fixed remote folder. Unlike the head-icon setters,
			// these sprites default to native size.
			url = "http://assets.example/remoteconf_files/mergepig/img/activity/" + url;
			SetIcon(image,url,nativesize);
		}

	}
}
