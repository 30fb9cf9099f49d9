/*
 * Loads banner images from a remote list and shows them as children of this object. At Start,
 * CheckMainLink fetches a name-to-link table, stores the matching base link in PlayerPrefs under
 * LinkToConnect, and rebuilds the banners only if that link differs from the cached one. GetBanner
 * downloads a list from that base link and creates one banner prefab for each row matching the
 * platform and screen orientation. It is always started and stopped by name, so a rebuild can
 * cancel a run still in progress.
 */
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

[Serializable]
public class FillBanner : MonoBehaviour
{
	/// <summary>
	/// Last link used to build banners; starts empty, so a key that reads as "" never triggers a
	/// rebuild.
	/// </summary>
	private string link;
	public GameObject banner;

	public FillBanner()
	{
		link = string.Empty;
	}

	public virtual void Start()
	{
		StartCoroutine(CheckMainLink());
	}

	public virtual void Update()
	{
	}

	public virtual IEnumerator getLinkToConnectTo()
	{
		// The random value makes each request URL differ.
		float pval = UnityEngine.Random.value;
		WWW webQuery = new WWW("http://links.example/appLinksToConnectTo?p=" + pval);
		yield return webQuery;
		if (webQuery.error != null)
		{
			Debug.Log(webQuery.error);
		}
		else
		{
			// Each line is split on commas; the first line whose first field equals the fixed name
			// stores its second field, and if none matches, the stored link stays as it was.
			string[] connectionLinks = webQuery.text.Split(new char[]{'\n'});
			for (int i = 0; i < connectionLinks.Length; i++)
			{
				string[] temp = connectionLinks[i].Split(new char[]{','});
				if (temp[0] == "Blox 3D Junior")
				{
					PlayerPrefs.SetString("LinkToConnect", temp[1]);
					break;
				}
			}
		}
	}

	public virtual void ReGetBanner()
	{
		// Stopping by name only reaches coroutines started by name, which is why GetBanner is
		// always started with a string.
		StopCoroutine("GetBanner");
		StartCoroutine("GetBanner");
	}

	public virtual IEnumerator CheckMainLink()
	{
		yield return StartCoroutine(getLinkToConnectTo());
		if (PlayerPrefs.GetString("LinkToConnect") != link)
		{
			link = PlayerPrefs.GetString("LinkToConnect");
			StopCoroutine("GetBanner");
			if (gameObject.transform.childCount > 0)
			{
				for (int j = gameObject.transform.childCount - 1; j >= 0; j--)
				{
					UnityEngine.Object.Destroy(gameObject.transform.GetChild(j).gameObject);
				}
			}
			StartCoroutine("GetBanner");
		}
	}

	/// <summary>
	/// Same comparison as CheckMainLink but with no network fetch, so it acts on whatever link is
	/// already stored.
	/// </summary>
	public virtual void ReCheckBanner()
	{
		if (PlayerPrefs.GetString("LinkToConnect") != link)
		{
			link = PlayerPrefs.GetString("LinkToConnect");
			StopCoroutine("GetBanner");
			if (gameObject.transform.childCount > 0)
			{
				for (int a = gameObject.transform.childCount - 1; a >= 0; a--)
				{
					UnityEngine.Object.Destroy(gameObject.transform.GetChild(a).gameObject);
				}
			}
			StartCoroutine("GetBanner");
		}
	}

	public virtual IEnumerator GetBanner()
	{
		// "NULL" is the value GenerateModelSet writes on first run, so no request is made until a
		// real link has been stored.
		if (PlayerPrefs.GetString("LinkToConnect") != "NULL")
		{
			float pval = UnityEngine.Random.value;
			WWW webQuery = new WWW(PlayerPrefs.GetString("LinkToConnect") + "/Banner/bannerList.txt" + "?p=" + pval);
			yield return webQuery;
			if (webQuery.error == null)
			{
				if (gameObject.transform.childCount > 0)
				{
					for (int j = gameObject.transform.childCount - 1; j >= 0; j--)
					{
						UnityEngine.Object.Destroy(gameObject.transform.GetChild(j).gameObject);
					}
				}
				string[] connectionLinks = webQuery.text.Split(new char[]{'\n'});
				for (int i = 0; i < connectionLinks.Length; i++)
				{
					string[] temp = connectionLinks[i].Split(new char[]{','});
					// Row fields: 0 name, 1 image address, 2 value given to CallUrl.lo, 3
					// platform, 4 orientation; a square screen counts as landscape.
					if (temp[0] == "Blox 3D Junior" && temp[3] == "Android")
					{
						string addressString = string.Empty;
						if (Screen.width >= Screen.height && temp[4] == "Landscape")
						{
							addressString = temp[1];
						}
						if (Screen.width < Screen.height && temp[4] == "Portrait")
						{
							addressString = temp[1];
						}
						if (addressString != string.Empty)
						{
							Texture2D tex = new Texture2D(200,100,TextureFormat.RGB24, false);
							WWW www = new WWW(temp[1]);
							// Images download one at a time, each waiting for the one before.
							yield return www;
							if (www.error != null)
							{
								Debug.Log(www.error);
							}
							else
							{
								www.LoadImageIntoTexture(tex);
								Sprite cSpr = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
								// The scale is reset to one after parenting, because SetParent
								// keeps world placement and can change local scale.
								GameObject g = (GameObject) UnityEngine.Object.Instantiate(banner);
								g.transform.SetParent(gameObject.transform);
								((RectTransform)g.GetComponent(typeof(RectTransform))).localScale = Vector3.one;
								((Image)g.GetComponent(typeof(Image))).sprite = cSpr;
								((CallUrl)g.GetComponent(typeof(CallUrl))).lo = temp[2];
							}
						}
					}
				}
			}
		}
	}
}
